using RegisterVACommon;
using RegisterVADataRenamer.Modules.DataRenamer;
using SQLite;
using System.IO;

namespace RegisterVADataRenamer.Modules.DataRenamer.Controllers
{
    /// <summary>
    /// Opens one SQLite file per module, named after the module, in the shared data directory.
    /// </summary>
    public class SQLiteController
    {
        static SQLiteController me;
        SQLiteConnection db;
        public SQLiteController()
        {
            var fpath = Globals.Instance.GetCommonDataDir();
            fpath = Path.Combine(fpath, ModuleInfo.Instance.Name);
            fpath += ".db3";
            InitDb(fpath);
        }

        public void InitDb(string fileName)
        {
            // The second argument turns off storing DateTime values as ticks.
            db = new SQLiteConnection(fileName, false);
        }

        public static SQLiteController Instance
        {
            get
            {
                if (me == null)
                {
                    me = new SQLiteController();
                }
                return me;
            }
        }

        public SQLiteConnection Db
        {
            get { return db; }
        }
    }
}
