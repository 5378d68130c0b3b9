/*
 * Marks a model member with the Excel field it maps to, plus optional limits: maximum length,
 * decimal count, a special flag and read-only state; the display name is looked up from the field
 * on each read of Name.
 */
using RegisterVACommon.E;
using RegisterVAExcelPad.Helpers;
using System;
using System.Linq;

namespace RegisterVAExcelPad.Attributes
{
    /// <summary>
    /// Attribute that use for visma annotation on model fields
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class VismaAttribute : Attribute
    {
        public int? MaxLength { get; set; }
        public string Name { get { return ExcelEnumHelper.GetExcelFieldNameAttributeExcelName(ExcelField); } }
        public ExcelFields ExcelField { get; private set; }
        public int? NumDecimals { get; private set; }
        public bool? Special { get; set; }
        public bool ReadOnly { get; private set; }

        public VismaAttribute(int maxLength, ExcelFields e, bool readnly = false)
        {
            MaxLength = maxLength;
            ExcelField = e;
            ReadOnly = readnly;
        }
        public VismaAttribute(int maxLength, ExcelFields e, bool special, bool readnly)
        {
            MaxLength = maxLength;
            ExcelField = e;
            Special = true;
            ReadOnly = readnly;
        }
        /// <summary>
        /// The int numdec argument is what separates this overload from the one taking a bool
        /// special.
        /// </summary>
        public VismaAttribute(int maxLength, ExcelFields e, int numdec, bool readnly = false)
        {
            MaxLength = maxLength;
            ExcelField = e;
            NumDecimals = numdec;
            ReadOnly = readnly;
        }
        /// <summary>
        /// Leaves MaxLength, NumDecimals and Special null, since it sets only the field and
        /// read-only flag.
        /// </summary>
        public VismaAttribute(ExcelFields e, bool readnly = false)
        {
            ExcelField = e;
            ReadOnly = readnly;
        }

    };
}
