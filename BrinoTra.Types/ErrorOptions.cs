using System;

namespace BrinoTra.Types
{
    /// <summary>
    /// Enumeration of possible error handling strategies.
    /// </summary>
    [Flags]
    public enum ErrorOptions
    {
        /// <summary>
        /// The provider will be unable to perform any 
        /// strategies.
        /// </summary>
        NoOptions = 0x00,

        /// <summary>
        /// It is possible to run the default solar analysis
        /// even though there is an error.
        /// </summary>
        CanAnalyze = 0x01,

        /// <summary>
        /// The user can delete the datapoint in question to
        /// resolve the error.
        /// </summary>
        DeletePoint = 0x02,

        /// <summary>
        /// The user can disable the datapoint to
        /// resolve the error.
        /// </summary>
        DisablePoint = 0x04,

        /// <summary>
        /// The user should go to the picture editor tab.
        /// </summary>
        PictureEditor = 0x08,

        /// <summary>
        /// The user should go to the Layout editor tab.
        /// </summary>
        LayoutEditor = 0x10,
    }
}
