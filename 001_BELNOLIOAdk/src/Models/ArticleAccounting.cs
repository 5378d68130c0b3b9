using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma-registret artikelkonteringar (tabellen artkont).</summary>
    public class ArticleAccounting : AdkRecord
    {
        public ArticleAccounting() : base("artkont") { }

        protected override string KeyColumn => "kod";

        [AdkField("kod")] public string Code { get; set; }
        public string Text { get; set; }
    }
}
