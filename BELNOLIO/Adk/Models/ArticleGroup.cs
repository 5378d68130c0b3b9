using System;

namespace BELNOLIO.Adk.Models
{
    /// <summary>Visma's register of article groups (table artgrp).</summary>
    public class ArticleGroup : AdkRecord
    {
        public ArticleGroup() : base("artgrp") { }

        protected override string KeyColumn => "kod";

        [AdkField("kod")] public string Code { get; set; }
        public string Text { get; set; }
    }
}
