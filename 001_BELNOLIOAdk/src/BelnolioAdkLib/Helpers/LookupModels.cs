namespace BelnolioAdkLib.Helpers
{
    /// <summary>Ett språk i Visma (sprak).</summary>
    public class LanguageLookupModel
    {
        public string Code { get; set; }
        public bool IsISO { get; set; }
    }

    /// <summary>En artikels benämningar på ett språk (artspr).</summary>
    public class ArticleNameLM
    {
        public string ArticleNo { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Name2 { get; set; }
    }

    /// <summary>Ett projekt (projekt).</summary>
    public class ProjectLookupModel
    {
        public string Code { get; set; }
        public bool Active { get; set; }
    }

    /// <summary>En resultatenhet ett bokföringsår (resenh).</summary>
    public class ProfitCentreLM
    {
        public string Code { get; set; }
        public string Year { get; set; }
    }

    /// <summary>En artikelkontering (artkont).</summary>
    public class ArticleAccountingLookupModel
    {
        public string Code { get; set; }
        public string Text { get; set; }
    }
}
