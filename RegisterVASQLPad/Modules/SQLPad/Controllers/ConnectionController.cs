/*
 * Holds the process-wide list of database connections offered to the user, created lazily through
 * Instance, and the constructor seeds it with two built-in entries through AddDefaultConnections.
 * Connections hands out an array copy, so callers change the list only by assigning a whole new
 * array.
 */
using System.Collections.Generic;
using System.Linq;


namespace RegisterVASQLPad.Modules.SQLPad.Controllers
{
    public class ConnectionController
    {
        private static ConnectionController _me;
        private List<RegisterVASQLPad.Modules.SQLPad.Models.DbConnectionModel> conns;

        public RegisterVASQLPad.Modules.SQLPad.Models.DbConnectionModel[] Connections 
        {
            get
            {
                return conns.ToArray();
            }

            set
            {
                conns = value.ToList();
            }
        }

        public static ConnectionController Instance
        {
            get
            {
                if (_me == null)
                {
                    _me = new ConnectionController();
                }
                return _me;
            }
        }

        public ConnectionController()
        {
            this.conns = new List<Models.DbConnectionModel>();
            this.AddDefaultConnections();
        }

        public void AddDefaultConnections()
        {
            // Clearing first means a later call resets the list to exactly these two entries and
            // drops any assigned custom connections.
            this.conns.Clear();

            conns.Add(new Models.DbConnectionModel() { Name = "<Admin - från inställningarna>", ConnectionType = Models.DbConnectionType.AdminFromSettings });

            conns.Add(new Models.DbConnectionModel() { Name = "<Admin - Gemensamma filer>", ConnectionType = Models.DbConnectionType.AdminCommon });
        }
    }
}
