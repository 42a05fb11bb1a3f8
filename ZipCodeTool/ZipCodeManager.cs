/*
 * Maps US zip codes to CodedLocation values, built lazily on the first lookup from an embedded
 * resource and then an optional user CSV beside the assembly. Both sources go through
 * ParseZipLine, which pads the zip to five digits and stores it by indexer assignment, so a user
 * entry replaces a standard entry with the same zip. Parsing runs inside
 * SetUSCulture/RestoreDefaultCulture so that decimal coordinates parse the same whatever the
 * thread's culture is. Lookups need an exact key match against the padded zip strings.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.IO;
using System.Globalization;
using BrinoTra.Plugin.Types;
using System.Threading;

namespace ZipCodeTool
{
    public static class ZipCodeManager
    {
        private const char ZipCodeFileSeparator = ',';
        private const int ZipCodeIndex = 0;
        private const int LatitudeIndex = 1;
        private const int LongitudeIndex = 2;
        private const int CityIndex = 3;
        private const int StateIndex = 4;
        private const int CountyIndex = 5;

        private static CultureInfo savedCurrentCulture;
        private static CultureInfo savedCurrentUICulture;
        private static int savedCount = 0;

        /// <summary>
        /// Stays null until the first GetMap call, which fills it.
        /// </summary>
        private static Dictionary<string, CodedLocation> map;

        private static Dictionary<string, CodedLocation> GetMap()
        {
            // The standard data loads first so that any user file can override its entries.
            if (map == null)
            {
                map = new Dictionary<string, CodedLocation>();
                FillStandardMap();
                FillUserMap();
            }

            return map; 
        }

        private static void FillStandardMap()
        {
            SetUSCulture();
            try
            {
                // The standard data has no catch, so a failure here reaches the caller of the
                // first lookup, but only after the finally block has restored the culture.
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("ZipCodeTool.ZIP_CODES.txt"))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        String line = reader.ReadLine();
                        while (line != null)
                        {
                            ParseZipLine(line);
                            line = reader.ReadLine();
                        }
                    }
                }
            }
            finally
            {
                RestoreDefaultCulture();
            }
        }

        private static void FillUserMap()
        {
            string currentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string zipcodeFile = Path.Combine(currentDirectory, "UserZipcodes.csv");

            // When the user file is missing, only the standard data is used.
            if (File.Exists(zipcodeFile))
            {
                ZipCodeTool.Host.LogMessage("[ZipCodeManager::FillUserMap] User zip code mapping file is present. {0}", zipcodeFile);
                SetUSCulture();
                try
                {
                    using (StreamReader reader = File.OpenText(zipcodeFile))
                    {
                        string line = reader.ReadLine();

                        while (line != null)
                        {
                            ParseZipLine(line);
                            line = reader.ReadLine();
                        }
                    }
                }
                catch (Exception e)
                {
                    ZipCodeTool.Host.LogException("[ZipCodeManager::FillUserMap] Failed to use data from user zip code mapping.", e);
                }
                finally
                {
                    RestoreDefaultCulture();
                }
            }
        }

        /// <summary>
        /// zip line format example: 48116,33.09882,-98.56781,BOWIE,TX,MONTAGUE
        /// </summary>
        /// <param name="line"></param>
        private static void ParseZipLine(String line)
        {
            line = line.Replace("\"", ""); //get rid of quotes
            string[] values = line.Split(ZipCodeManager.ZipCodeFileSeparator);

            double latitude,longitude;
            // A line needs at least five fields (zip through state); the county field is never
            // read. Latitude and longitude are parsed with the current culture, which is en-US
            // here, so "33.09882" reads as 33.09882. A header line or a short line is logged and
            // skipped.
            if (values.Length > StateIndex && double.TryParse(values[LatitudeIndex],out latitude) && double.TryParse(values[LongitudeIndex],out longitude))
            {
                // For example, "48116,33.09882,-98.56781,BOWIE,TX,MONTAGUE" gives the key "48116"
                // with a city of BOWIE and a state of TX.
                String zip = Build5DigitZip(values[ZipCodeIndex]);

                CodedLocation zipLocation = new CodedLocation(zip, "ZipCode", values[CityIndex], values[StateIndex], "USA", latitude, longitude);
                map[zip] = zipLocation;
            }
            else
            {
                ZipCodeTool.Host.LogError("[ZipCodeManager::ParseZipLine] zip line is invalid: {0}", line);
            }
        }

        private static String Build5DigitZip(String zip)
        {
            // For example, "501" gives 2 zeros, so "00501"; a zip of five or more characters gets
            // no zeros and comes back unchanged.
            int numLeadingZerosToAdd = 5 - zip.Length;
            StringBuilder builder = new StringBuilder();
            for (int i=0;i<numLeadingZerosToAdd;i++)
            {
                builder.Append("0");
            }
            builder.Append(zip);

            return builder.ToString();
        }

        private static void SetUSCulture()
        {
            // This is a reference count: only the outermost call saves the thread's cultures, so
            // nested calls cannot overwrite the saved values with en-US.
            if (savedCount == 0)
            {
                savedCurrentCulture = Thread.CurrentThread.CurrentCulture;
                savedCurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            }
            ++savedCount;
        }

        private static void RestoreDefaultCulture()
        {
            // Only the call that matches the outermost SetUSCulture puts the saved cultures back.
            if (savedCount == 1)
            {
                Thread.CurrentThread.CurrentCulture = savedCurrentCulture;
                Thread.CurrentThread.CurrentUICulture = savedCurrentUICulture;
                savedCurrentCulture = null;
                savedCurrentUICulture = null;
            }
            // A restore with no matching set drops the count below zero, which is logged and then
            // thrown.
            if (--savedCount < 0)
            {
                ZipCodeTool.Host.LogError("ZipCodeTool: Unmatched SetUSCulture()/RestoreDefaultCulture() calls");
                throw new Exception("Unmatched SetUSCulture()/RestoreDefaultCulture() calls");
            }
        }

        private static bool TryGetZipcode(String zipcode, out CodedLocation location)
        {
            location = null;
            return GetMap().TryGetValue(zipcode, out location);
        }

        public static CodedLocation GetZipCode(String zipcode)
        {
            CodedLocation code = null;

            // A zip code that is not in the map gives null rather than an exception.
            if (!GetMap().TryGetValue(zipcode, out code))
                return null;

            return code;
        }
    }
}
