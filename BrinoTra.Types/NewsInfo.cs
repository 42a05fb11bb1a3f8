using System;

namespace BrinoTra.Types
{
	/// <summary>
	/// Defines a NewsInfo Object.
	/// </summary>
	public class NewsInfo
	{
		public NewsInfo() {}

		/// <summary>
		/// the date of the news
		/// </summary>
		public DateTime date;

		/// <summary>
		/// the news
		/// </summary>
		public string news;
	}
}
