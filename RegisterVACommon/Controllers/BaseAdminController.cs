/*
 * Holds at most one ADK connection per controller and exposes a shared instance through Instance.
 * The instance ConnectToAdk builds an AdkUtils, connects it with folders and credentials read from
 * Globals settings, and only then stores it in db; ConnectedToAdk just checks db for null.
 * DisconnectFromAdk and Dispose close that stored connection and clear it. The static overloads
 * wrap the actual ConnectAdk and DisconnectAdk calls with admin open and close log entries, and
 * log then rethrow any exception.
 */
using System;
using BELNOLIO.Adk;
using BELNOLIOCommonClasses.Logging;

namespace RegisterVACommon.Controllers
{
    public class BaseAdminController: IDisposable
    {
        /// <summary>
        /// Backing field for Instance, filled on first access.
        /// </summary>
        private static BaseAdminController    _me;
        
        /// <summary>
        /// Connection currently held; non-null means connected. Set only after a successful connect
        /// and cleared on disconnect or Dispose.
        /// </summary>
        private AdkUtils                      db;

        public BaseAdminController()
        {
        }

        /// <summary>
        /// If the disconnect throws, the exception propagates and db is not cleared.
        /// </summary>
        public virtual void Dispose()
        {
            if (ConnectedToAdk)
            {
                DisconnectFromAdk(db);
            }
            db = null;
        }

        #region Static ADK Database Control

            public void ConnectToAdk()
            {
                try
                {
                    if (ConnectedToAdk)
                    {
                        return;
                    }

                    // The field is set only after connecting, so if ConnectAdk throws, ConnectedToAdk
                    // stays false and a later ConnectToAdk tries again.
                    var adkDb = new AdkUtils((SqlSettings)null);
                    // Both static overloads log and rethrow, and the catch below logs again, so
                    // one failed connect writes three error entries.
                    ConnectToAdk(adkDb);
                    db = adkDb;
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError($"ConnectToAdk(): {ex.Message}", ex);
                    throw;
                }
            }

            public void DisconnectFromAdk()
            {
                try
                {
                    if (ConnectedToAdk)
                    {
                        // If this throws, db is kept, so ConnectedToAdk stays true.
                        DisconnectFromAdk(db);
                        db = null;
                    }
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError($"DisconnectToAdk(): {ex.Message}", ex);
                    throw;
                }
            }
            
            /// <summary>
            /// Settings are read from Globals at each call, so changed settings apply to the next
            /// connect.
            /// </summary>
            public static void ConnectToAdk(AdkUtils adkDb)
            {
                try
                {
                    ConnectToAdk(adkDb, 
                                 Globals.Instance.Settings.CommonFiles,
                                 Globals.Instance.Settings.CompanyPath,
                                 Globals.Instance.Settings.CompanyUsername,
                                 Globals.Instance.Settings.CompanyPassword);
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError($"ConnectToAdk(): {ex.Message}", ex);
                    throw;
                }

            }
            
            public static void ConnectToAdk(AdkUtils adkDb, string commonFilesFolder, string companyFolder, string username, string password)
            {
                try
                {
                    // The admin open is logged before the connect attempt, so it is logged even
                    // when ConnectAdk fails.
                    LogController.Instance.OpenAdmin();
                    adkDb.ConnectAdk(commonFilesFolder, companyFolder, username, password);
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError($"ConnectToAdk(): {ex.Message}", ex);
                    throw;
                }                
            }

            public static void DisconnectFromAdk(AdkUtils adkDb)
            {
                try
                {
                    // The admin close is logged before the disconnect, so it is logged even when
                    // DisconnectAdk fails.
                    LogController.Instance.CloseAdmin();
                    
                    adkDb.DisconnectAdk();
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError($"DisconnectAdk(): {ex.Message}", ex);
                    throw;
                }                
            }
        
        #endregion
        
        public static BaseAdminController Instance
        {
            get
            {
                // No locking here, so calls racing on first access can each create an instance.
                if (_me == null)
                {
                    _me = new BaseAdminController();
                }   
                return _me;
            }    
        }

        public bool ConnectedToAdk
        {
            get { return db != null; }
        }

    }
}
