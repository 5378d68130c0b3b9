/*
 * Attaches a description, a feature text, optional example file names and a module type to any
 * code element; HasExample reports whether at least one usable example name was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RegisterVAExcelPad.Attributes
{
    [AttributeUsage(AttributeTargets.All)]
    public class ModuleAttribute : Attribute
    {
        public string Description { get; set; }
        public string Feature { get; set; }
        public string[] ExampleFiles { get; set; }
        public bool HasExample
        {
            get
            {
                // Null, an empty array, or an array holding only null or empty strings all give
                // false; { null, "" } gives false.
                return ExampleFiles == null ? false : ExampleFiles.Length == 0 ? false :
                    ((IEnumerable<string>)ExampleFiles).Any(x => !string.IsNullOrEmpty(x));
            }
        }
        public ModuleAttribute(string desc, string feature, string[] examples = null, E.ModuleTypes t = E.ModuleTypes.NA)
        {
            Description = desc;
            Feature = feature;
            ExampleFiles = examples;
            ModuleType = t;
        }
        public E.ModuleTypes ModuleType { get; set; }
    }
}
