// Stand-in for NCMB.NCMBException and the callback delegates of the NIFCLOUD mobile backend SDK:
// the error a backend call reports to its callback (an error code such as "E409001" and a message).
using System;
using System.Collections.Generic;

namespace NCMB
{
    public delegate void NCMBCallback(NCMBException error);
    public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);

    public class NCMBException : Exception
    {
        public string ErrorCode { get; }
        public string ErrorMessage { get; }

        internal NCMBException(string errorCode, string errorMessage) : base(errorMessage)
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }

        public override string ToString() => "NCMBException " + ErrorCode + ": " + ErrorMessage;
    }
}
