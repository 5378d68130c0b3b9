/*
 * Copies a supplier's name and number into a cache item, and defines an attribute that tags a
 * member with one Excel field value.
 */
using BelnolioAdkLib.Helpers;
using System;
using System.Data;

namespace RegisterVAExcelPad.Models.Visma
{
    public class SupplierModelItem : ISupplierCacheModel
    {
        public SupplierModelItem()
        {
        }

        public string Name { get; set; }
        /// <summary>
        /// The setter is private, so outside this class only CreateFrom can change it.
        /// </summary>
        public string Number { get; private set; }

        /// <summary>
        /// Overwrites both properties; a null supplier throws NullReferenceException.
        /// </summary>
        public void CreateFrom(BELNOLIO.Adk.Models.Supplier supplier)
        {
            this.Name = supplier.Name;
            this.Number = supplier.Number;
        }

        public void CreateFrom(DataRow row)
        {
        }
    }


    public class ExcelFieldMap : Attribute  
    {
        public E.ExcelFields Maptofield { get; set;  }

        public ExcelFieldMap(E.ExcelFields field)
        {
            Maptofield = field;
        }
    }
}
