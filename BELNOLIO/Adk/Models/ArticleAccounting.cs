using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of article accounting codes (table artkont).</summary>
    public class ArticleAccounting : AdkRecord
    {
        public ArticleAccounting() : base("artkont") { }

        protected override string KeyColumn => "kod";

        [AdkField("kod")] public string Code { get; set; }
        public string Text { get; set; }
    }
}
