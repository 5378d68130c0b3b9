namespace BelnolioAdkLib.Extensions
{
    /// <summary>En artikelgrupp (artgrp).</summary>
    public class ArticleGroupLookupModel
    {
        public string Code { get; set; }
        public string Text { get; set; }
    }

    /// <summary>En enhet och hur många decimaler antal i den får ha (enhet).</summary>
    public class UnitLookupModel
    {
        public string Code { get; set; }
        public string Text { get; set; }
        public int Decimals { get; set; }
    }

    /// <summary>Ett land (land).</summary>
    public class CountryLM
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
