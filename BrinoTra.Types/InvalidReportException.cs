/*
 * Exception whose message is always the localized invalid-report-format text; one constructor also
 * carries the exception that caused it.
 */
using System;
using BrinoTra.Types.Resources;

namespace BrinoTra.Types
{
    public class InvalidReportException : Exception
    {
        private static readonly string message = TextMessages.TheReportFormatIsInvalid;

        public InvalidReportException(Exception innerException) 
            :base(message, innerException)
        {
        }
        public InvalidReportException()
            : base (message)
        {
        }
    }
}
