// Stand-in for the central server's exception: an error code with a message per code.
using System;

namespace CentralServer
{
    public class CSException : Exception
    {
        public const int StateUnreadable = 1;
        public const int DatabaseNotInitialized = 2;

        public CSException(int errorCode, Exception innerException = null)
            : base(GetErrorMessage(errorCode), innerException) => ErrorCode = errorCode;

        public int ErrorCode { get; }

        public static string GetErrorMessage(int errorCode)
        {
            switch (errorCode)
            {
                case StateUnreadable: return "The central server's configuration can't be read.";
                case DatabaseNotInitialized: return "The central server's database is not initialized.";
                default: return "Central server error " + errorCode + ".";
            }
        }
    }
}
