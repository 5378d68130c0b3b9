namespace BelnolioAdkLib.Extensions
{
    /// <summary>An article group (artgrp).</summary>
    public class ArticleGroupLookupModel
    {
        public string Code { get; set; }
        public string Text { get; set; }
    }

    /// <summary>A unit and how many decimals a quantity in it may have (enhet).</summary>
    public class UnitLookupModel
    {
        public string Code { get; set; }
        public string Text { get; set; }
        public int Decimals { get; set; }
    }

    /// <summary>A country (land).</summary>
    public class CountryLM
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
