namespace BelnolioAdkLib.Helpers
{
    /// <summary>A language in Visma (sprak).</summary>
    public class LanguageLookupModel
    {
        public string Code { get; set; }
        public bool IsISO { get; set; }
    }

    /// <summary>An article's names in a language (artspr).</summary>
    public class ArticleNameLM
    {
        public string ArticleNo { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Name2 { get; set; }
    }

    /// <summary>A project (projekt).</summary>
    public class ProjectLookupModel
    {
        public string Code { get; set; }
        public bool Active { get; set; }
    }

    /// <summary>A profit centre in a booking year (resenh).</summary>
    public class ProfitCentreLM
    {
        public string Code { get; set; }
        public string Year { get; set; }
    }

    /// <summary>An article accounting code (artkont).</summary>
    public class ArticleAccountingLookupModel
    {
        public string Code { get; set; }
        public string Text { get; set; }
    }
}
