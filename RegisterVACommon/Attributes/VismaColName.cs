/*
 * Attribute that can be placed on any code element to carry a name string, stored in DbName.
 */
using System;
using System.Linq;

namespace RegisterVACommon.Attributes
{
    [AttributeUsage(AttributeTargets.All)]
    public class VismaColName : System.Attribute
    {
        public string DbName { get; set; }
        public VismaColName(string dbname)
        {
            DbName = dbname;
        }
    }
}
