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
            // sqlite-net would load its own native SQLite ("e_sqlite3"), which is not shipped: the
            // system's libsqlite3 is set and kept as the provider before the first connection.
            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
            SQLitePCL.raw.FreezeProvider();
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
