using System;
using System.Runtime.Serialization;

namespace BELNOLIO.Adk
{
    /// <summary>
    /// An exception that represents a connection problem with the Adk database.
    /// </summary>
    [Serializable]
    public class AdkConnectionException : Exception
    {
        public AdkConnectionException()
        {
        }

        public AdkConnectionException(string message)
            : base(message)
        {
        }

        public AdkConnectionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Company is not set by any constructor, so it stays null unless assigned after
        /// construction.
        /// </summary>
        public string Company { get; set; }

        /// <summary>
        /// Common files path.
        /// </summary>
        public string CommonFiles { get; set; }

        /// <summary>
        /// Set the information for serialization purposes.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base call stores the message, inner exception and stack data; the two fields
            // below are added after it under their own keys.
            base.GetObjectData(info, context);
            // Any code that reads this data back must use these exact key names. A null value is
            // stored as null.
            info.AddValue("Company", Company);
            info.AddValue("CommonFiles", CommonFiles);
        }
    }
}
