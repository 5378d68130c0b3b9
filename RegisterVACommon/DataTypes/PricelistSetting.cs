/*
 * Holds one price-list entry (an index, a code and two flags) and reads or writes whole lists of
 * these entries as XML files through XmlSerializer.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace RegisterVACommon.DataTypes
{
    public class PricelistSetting
    {
        public int Idx { get; set; }
        public string Code { get; set; }
        public bool Deleted { get; set; }
        /// <summary>
        /// Export starts true on every construction path, so an object that XmlSerializer rebuilds
        /// from XML with no Export element also ends up true.
        /// </summary>
        public bool Export { get; set; } = true;
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to rebuild items when reading.
        /// </summary>
        public PricelistSetting() { }
        public PricelistSetting(int idx, string code) { Idx = idx; Code = code; }
        /// <summary>
        /// Idx keeps its default of 0 here.
        /// </summary>
        public PricelistSetting(string code) { Code = code; }

        internal static void SerializeToXML(List<PricelistSetting> items, string filename)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<PricelistSetting>));
            // StreamWriter creates the file or overwrites an existing one, and the using block
            // closes it even if serialization throws.
            using (TextWriter writer = new StreamWriter(filename))
            {
                serializer.Serialize(writer, items);
            }
        }
        internal static List<PricelistSetting> DeserializeFromXML(string filename)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<PricelistSetting>));
            using (TextReader reader = new StreamReader(filename))
            {
                // Exceptions from a missing file or malformed XML reach the caller.
                return (List<PricelistSetting>)serializer.Deserialize(reader);
            }
        }
    }
}
