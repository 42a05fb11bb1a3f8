/*
 * An exception type with no members beyond a parameterless constructor.
 */
using System;

namespace CSITool
{
    public class SPFConfigurationException : Exception
    {
        public SPFConfigurationException()
        {
        }
    }
}
