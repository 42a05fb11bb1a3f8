/*
 * Verifies that a response is an RSA signature over a challenge made from this machine's processor
 * id. The constructor loads a public key from an XML resource embedded in the assembly, so
 * VerifyResponse can be used right after construction. GenerateChallenge reads the id through WMI
 * and returns its ASCII bytes, which a caller later passes back to VerifyResponse together with
 * the signed response. GetInstallDate reports the creation time of the entry assembly's folder.
 */
using System;
using System.Management;
using System.Reflection;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BrinoTra.Types.ChallengeResponse
{
	public class Challenger
	{
		protected RSACryptoServiceProvider rsa;

		protected SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider();
		private const int RandomByteCount = 10;

		public Challenger()
		{
			LoadKeys();
		}

		public static byte[] 
		GenerateChallenge()
		{
			//Challenge Key = CPU Id
			byte[] cpuId = GetCPUId();
			return cpuId;
		}

		public static DateTime GetInstallDate()
		{
			string dir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
			DirectoryInfo di = new DirectoryInfo(dir);

			return  di.CreationTime;
		}

		public static bool 
		MustRegisterProduct()
		{
            return false;
		}

		/// <summary>
		/// Retrieves the manufacturer-assigned CPU ID of the system's processor.
		/// </summary>
		/// <returns>CPU ID as an ASCII-encoded byte array</returns>
		private static byte[] 
		GetCPUId()
		{
			string myCPUId = string.Empty;

			ManagementClass mangnmt = new ManagementClass("Win32_Processor");
			ManagementObjectCollection mcol = mangnmt.GetInstances();

			// only the id of the first processor is kept
			foreach (ManagementObject strt in mcol) 
			{
				if (myCPUId == string.Empty)
				{
					myCPUId = strt.Properties["ProcessorId"].Value.ToString();
				}
			} 

			// If WMI reports no processor, the string stays empty and an empty byte array is
			// returned.
			return Encoding.ASCII.GetBytes(myCPUId);
		}

		public void 
		LoadKeys()
		{
			rsa = (RSACryptoServiceProvider) RSA.Create();
			
			using (Stream xmlStream = Assembly.GetExecutingAssembly().
					GetManifestResourceStream("BrinoTra.Types.Resources.MELRIREX5PublicKey.xml"))
			{
				StreamReader reader = new StreamReader(xmlStream);
				string keyXml = reader.ReadToEnd();
				rsa.FromXmlString(keyXml);
			}
		}

		public bool 
		VerifyResponse(byte[] challenge, byte[] response)
		{
			// Hashes the challenge with SHA-1 and checks that hash against the response as a
			// signature using the public key; a mismatch gives false.
			return rsa.VerifyData(challenge, sha, response);
		}
	}
}
