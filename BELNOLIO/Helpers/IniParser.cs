/*
 * Reads an ini file once into a case-insensitive dictionary keyed by the section, a backslash and
 * the key. GetSetting builds the same composite key to look a value up.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BELNOLIO.Helpers
{
    /// <summary>Reads an ini file: [section] and key=value, ignoring case.</summary>
    public class IniParser
    {
        readonly Dictionary<string, string> settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public IniParser(string path) : this(new StreamReader(path))
        {
        }

        public IniParser(TextReader reader)
        {
            // The reader is disposed when parsing ends, including the StreamReader that the path
            // constructor opens.
            using (reader)
            {
                // Keys before any [section] header are stored under the empty section, so
                // GetSetting("", key) finds them.
                string section = string.Empty;
                for (var line = reader.ReadLine(); line != null; line = reader.ReadLine())
                {
                    line = line.Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        // The section name is trimmed, so "[ Main ]" gives Main.
                        section = line.Substring(1, line.Length - 2).Trim();
                    }
                    else if (line.Contains("=") && !line.StartsWith(";"))
                    {
                        // Only the first = splits the line, so "a=b=c" gives key a and value
                        // "b=c".
                        var i = line.IndexOf('=');
                        // A key repeated in the same section keeps its last value.
                        settings[section + "\\" + line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                    }
                }
            }
        }

        /// <summary>The value, or null when the key is missing from the section.</summary>
        public string GetSetting(string section, string key)
        {
            return settings.TryGetValue(section + "\\" + key, out var value) ? value : null;
        }
    }
}
