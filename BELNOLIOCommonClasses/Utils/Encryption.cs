/*
 * Init stores the key in a static field for the process.
 */
namespace BELNOLIOCommonClasses.Utils
{
    public static class Encryption
    {
        static string key;

        public static void Init(string encryptionKey)
        {
            key = encryptionKey;
        }
    }
}
