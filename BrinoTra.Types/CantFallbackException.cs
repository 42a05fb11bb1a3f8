using System;

namespace BrinoTra.Types
{
    /// <summary>
    /// Thrown when the active validator has no other validator to fall back to.
    /// </summary>
    public class CantFallbackException : Exception
    {
        public CantFallbackException()
            : base("The active install validator cannot fall back to another validator.")
        {
        }
    }
}
