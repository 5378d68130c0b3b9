/*
 * Keeps a two-way lookup between price-list codes and their index numbers. It is filled once from
 * Globals.Instance.PricelistSettings the first time Instance is read. Deleted entries are skipped,
 * and code lookups ignore case because codes are stored upper-cased in codeToIdx. AddTemporary can
 * extend both lookups at run time, and GetMissing reports which codes are not known yet.
 */
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon;
using RegisterVACommon.DataTypes;
using System.Collections.Generic;
using System.Linq;

namespace RegisterVAExcelPad.Mappings
{
    public class PricelistSettings
    {
        /// <summary>
        /// When Load fills idxToCode it keeps the code's original case, but AddTemporary stores the
        /// upper-cased code.
        /// </summary>
        private Dictionary<int, string> idxToCode;
        private Dictionary<string, int> codeToIdx;
        private List<PricelistSetting> mappings;

        /// <summary>
        /// Constructor
        /// </summary>
        public PricelistSettings()
        {
            this.idxToCode = new Dictionary<int, string>();
            this.codeToIdx = new Dictionary<string, int>();
            this.mappings = new List<PricelistSetting>();
        }

        private static PricelistSettings instance;
        /// <summary>
        /// The instance is created and loaded on first read; assigning null makes the next read
        /// build and load a fresh one.
        /// </summary>
        public static PricelistSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PricelistSettings();
                    instance.Load();
                }

                return instance;
            }
            set
            {
                instance = value;
            }
        }

        private void Load()
        {
            this.mappings = Globals.Instance.PricelistSettings;
            mappings.ForEach(x => Add(x));
        }

        private void Add(PricelistSetting pl)
        {
            if (pl.Deleted == false)
            {
                Add(pl.Code, pl.Idx);
            }
        }

        /// <summary>
        /// When an index or an upper-cased code is already present, the first entry wins and the
        /// later one is ignored, for that direction only.
        /// </summary>
        private void Add(string code, int idx)
        {
            if (this.idxToCode.ContainsKey(idx) == false)
                this.idxToCode.Add(idx, code);

            if (this.codeToIdx.ContainsKey(code.ToUpper()) == false)
                this.codeToIdx.Add(code.ToUpper(), idx);
        }

        /// <summary>
        /// A null code makes ToUpper throw; that is caught, logged at debug level and returned as
        /// null, the same result as an unknown code.
        /// </summary>
        public int? GetIdxFor(string code)
        {
            try
            {
                if (this.codeToIdx.TryGetValue(code.ToUpper(), out var result) == true)
                {
                    return result;
                }
                else
                {
                    return null;
                }
            }
            catch (System.Exception e)
            {
                LogController.Instance.ItemDebug("Unable to get idx for code: " + code, e);
                return null;
            }
        }

        public string GetCodeFor(int idx)
        {
            try
            {
                if (this.idxToCode.TryGetValue(idx, out var result) == true)
                {
                    return result;
                }
                else
                {
                    return null;
                }
            }
            catch (System.Exception e)
            {
                LogController.Instance.ItemDebug("Unable to get code for idx: " + idx.ToString(), e);
                return null;
            }
        }

        public int[] PricelistIndicies
        {
            get
            {
                return this.idxToCode.Keys.ToArray();
            }
        }

        public string[] PricelistCodes
        {
            get
            {
                return this.codeToIdx.Keys.ToArray();
            }
        }

        /// <summary>
        /// Returns the input codes that have no case-insensitive match among known codes, keeping
        /// input order and duplicates; known "A" with input ["a","b","b"] gives ["b","b"].
        /// </summary>
        internal string[] GetMissing(string[] allcodes)
        {
            var existing = new HashSet<string>(PricelistCodes.Select(x => x.ToUpper()));

            return allcodes.Where(x => existing.Contains(x.ToUpper()) == false).ToArray();
        }

        internal void AddTemporary(KeyValuePair<string, int>[] missing)
        {
            foreach (var item in missing)
            {
                if (this.codeToIdx.ContainsKey(item.Key.ToUpper()) == false)
                    this.codeToIdx.Add(item.Key.ToUpper(), item.Value);

                if (this.idxToCode.ContainsKey(item.Value) == false)
                    this.idxToCode.Add(item.Value, item.Key.ToUpper());
            }
        }
    }
}
