/*
 * Holds one process-wide list of strings behind a property whose setter replaces the whole list at
 * once.
 */
using System.Collections.Generic;
using System.Management;

namespace BrinoTra.Types.ChallengeResponse
{
	public static class ValidatedPluginList
	{
		private static List<string> validatedPluginList = new List<string>();
		
		public static List<string> PluginList
		{
			get { return validatedPluginList; }
			set { validatedPluginList = value; }
		}
	}
}
