using System.IO;
using BrinoTra.Types.ChallengeResponse;

namespace BrinoTra.Types
{
    /// <summary>
    /// Keeps one validator for the process and picks, on first use, between the web service check
    /// and the local licence file check.
    /// </summary>
    public static class ValidInstall
    {
        #region Properties

        /// <summary>
        /// our active validator
        /// </summary>
        static ValidInstallBase _activeValidator;

        #endregion

        #region Commands

        /// <summary>
        /// issues a challenge for the specified serial number
        /// </summary>
        public static ChallengeResult IssueChallenge(string serialNumber)
        {
            ChallengeResult r = GetActiveValidator().IssueChallenge(serialNumber);

            return r;
        }

        /// <summary>
        /// sets an alternate validator
        /// </summary>
        public static void SetAlternateValidator()
        {
            // Replaces whichever validator is active, even one already chosen, with the local file
            // check.
            _activeValidator = new NonWSValidation();
        }

        /// <summary>
        /// attempts to fall back to a different validator
        /// </summary>
        public static void Fallback()
        {
            // Only the web service validator can fall back, and only to the local check; calling
            // this with no validator or a local one throws CantFallbackException.
            if (_activeValidator is WSValidation)
            {
                _activeValidator = new NonWSValidation();
            }
            else
            {
                throw new CantFallbackException();
            }
        }

        #endregion

        #region Helper Classes

        /// <summary>
        /// constructs the active validator and returns it
        /// </summary>
        static ValidInstallBase GetActiveValidator()
        {
            // Chosen lazily and cached until ClearActiveValidator resets it, so the licence file
            // is checked once per selection.
            if (_activeValidator == null)
            {
                string licenseFilePath = ValidInstallBase.GetLicenseFullPath();

                if (!File.Exists(licenseFilePath))
                {
                    // no license file exists, so use web services
                    _activeValidator = new WSValidation();
                }
                else
                {
                    string header = ValidInstallBase.ReadHeader();

                    // A file without a readable header, or with any header other than the expected
                    // one, is handled by the web service validator.
                    if (header == null)
                    {
                        _activeValidator = new WSValidation();
                    }
                    else if (header == "MELRIREX1.120060909")
                    {
                        _activeValidator = new NonWSValidation();
                    }
                    else
                    {
                        _activeValidator = new WSValidation();
                    }
                }
            }

            return _activeValidator;
        }

        /// <summary>
        /// do we have a valid install?
        /// </summary>
        public static bool IsValidInstall()
        {
            return GetActiveValidator().IsValidInstall();
        }

        /// <summary>
        /// clears the active validator
        /// </summary>
        public static void ClearActiveValidator()
        {
            _activeValidator = null;
        }

        #endregion
    }
}
