/*
 * Names the program folders that AppFilesHelper.GetApplicationFolder turns into created paths.
 */
namespace RegisterVACommon.Defs
{
    public enum ApplicationFolders
    {
        Logs,
        /// <summary>
        /// Resolved by the default branch, under the system temp path.
        /// </summary>
        Temp
    }
}
