/*
 * Reads a drive serial from WMI Win32_PhysicalMedia, choosing the entry whose Tag ends with
 * PHYSICALDRIVE0. It decodes the serial string as hex pairs, one byte per pair, with a space for
 * any pair that fails to parse. Adjacent bytes are then swapped, and the result is read as ASCII
 * and trimmed. SerialNo is set once in the constructor: "None" when the drive reports no serial,
 * "<unknown>" when decoding leaves nothing, and it stays null if no entry matches.
 */
using System;
using System.Globalization;
using System.Management;
using System.Text;

namespace BrinoTra.Types
{
    /// <summary>
    /// This reads the serial number of the first physical drive
    /// </summary>
    public class HardDrive
    {
        /// <summary>
        /// Only the constructor assigns this value.
        /// </summary>
        public string SerialNo { get; private set; }

        /// <summary>
        /// Reads the serial number of physical drive 0.
        /// </summary>
        public HardDrive()
        {
            // from http://www.codeproject.com/useritems/Volume_Serial_Numbers.asp
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia"))
            {

                foreach (ManagementObject wmi_HD in searcher.Get())
                {
                    object o = wmi_HD["Tag"];

                    string oString = o.ToString();
                    // The comparison ignores case, and the loop stops at the first matching entry
                    // through the break statements below.
                    if (oString.EndsWith(@"PHYSICALDRIVE0", StringComparison.InvariantCultureIgnoreCase))
                    {


                        if (wmi_HD["SerialNumber"] == null)
                        {
                            // it must have been formatted in linux or something
                            SerialNo = "None";
                            break;
                        }

                        string str = wmi_HD["SerialNumber"].ToString();
                        // Each pair of characters yields one byte, so an odd-length serial drops
                        // its last character; a length of 5 gives 2 bytes.
                        byte[] buff = new byte[str.Length/2];
                        for (int index = 0; index + 1 < str.Length; index += 2)
                        {
                            int iStore = index / 2;

                            // valid chars
                            char char1 = str[index];
                            char char2 = str[index + 1];

                            // checking for validity
                            StringBuilder build = new StringBuilder();
                            build.Append(char1);
                            build.Append(char2);
                            byte b;
                            try
                            {
                                // Parses the two characters as hex, e.g. "41" becomes 0x41.
                                b = Byte.Parse(build.ToString(), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                            }
                            catch (Exception)
                            {
                                
                                // some drive manufacturers are stupid and
                                // use invalid hex chars.  They'll get
                                // a space in the serial number instead
                                b = 0x20;
                            }
                            buff[iStore] = b;
                            
                            Console.WriteLine(b);
                        }

                        // need to swap...
                        for (int i = 0; i + 1 < buff.Length; i += 2)
                        {
                            // Swaps each byte pair, e.g. decoded bytes 0x32 0x31 become 0x31 0x32,
                            // which reads as "12"; with an odd byte count the last byte stays in
                            // place.
                            byte t = buff[i];
                            buff[i] = buff[i + 1];
                            buff[i + 1] = t;
                        }

                        
                        string iA = Encoding.ASCII.GetString(buff);
                        // Trimming drops the spaces that invalid pairs produce at either end, as
                        // well as any padding.
                        iA = iA.Trim();

                        // A serial that decodes to only whitespace ends up here.
                        if (string.IsNullOrEmpty(iA))
                        {
                            SerialNo = "<unknown>";
                            break;
                        }

                        SerialNo = iA;
                        break;
                    }
                }
            }
        }
    }
}
