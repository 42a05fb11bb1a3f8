/*
 * Base report page info: builds a header from an optional company name and counts pages each time
 * NewPageTitle is read.
 */
using System;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.ReportWriter
{
	public abstract class BaseReportPageInfo
	{
		protected BaseReportPageInfo()
		{
			// page numbers start at 1
			this.PageNumber = 0;
		}

		protected int PageNumber { get; set; }

		public string HeaderText { get; private set; }

		public void SetHeaderText(Company company, string headerText)
		{
			String toSet = null;

			if (company != null && company.Name != null) {
				toSet = company.Name;
			}

			if (!String.IsNullOrEmpty(toSet)) {
				toSet += Environment.NewLine;
			}
			toSet += headerText;

			this.HeaderText = toSet;
		}

		public string PageTitle { get; protected set; }
		
		public virtual string NewPageTitle
		{
			get
			{
				// Incremented before returning, so the first read turns 0 into page 1.
				this.PageNumber += 1;
				return PageTitle;
			}
		}
	}
}
