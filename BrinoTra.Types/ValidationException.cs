/*
 * An exception that carries only a message and passes it unchanged to Exception.
 */
using System;

namespace BrinoTra.Types
{
    public class ValidationException : Exception
    {
        public ValidationException(string message) : base(message){}
    }
}
