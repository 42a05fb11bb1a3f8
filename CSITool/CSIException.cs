/*
 * Defines an exception that carries a CSIErrorCode, which callers can read through Code. Both
 * constructors derive the message text from that code through CodeToMessage, and one of them also
 * keeps an inner exception.
 */
using System;
using System.ComponentModel;

namespace CSITool
{
    [Localizable(false)]
    public class CSIException : Exception
    {
        public const string InvalidZipCode = "zip code";

        /// <summary>
        /// Set only by the constructors and never changed afterwards.
        /// </summary>
        private readonly CSIErrorCode csiErrorCode;

        public CSIException(CSIErrorCode code)
            : base(CodeToMessage(code))
        {
            this.csiErrorCode = code;
        }

        public CSIException(CSIErrorCode code, Exception innerException)
            : base(CodeToMessage(code), innerException)
        {
            this.csiErrorCode = code;
        }

        public CSIErrorCode Code
        {
            get { return this.csiErrorCode; }
        }

        /// <summary>
        /// Only CSIErrorCode.InvalidZipCode gets its own text; every other code falls through to
        /// "Invalid request".
        /// </summary>
        private static string CodeToMessage(CSIErrorCode code)
        {
            switch (code)
            {
                case CSIErrorCode.InvalidZipCode:
                    return "Invalid Zip Code";
            }

            return "Invalid request";
        }
    }
}
