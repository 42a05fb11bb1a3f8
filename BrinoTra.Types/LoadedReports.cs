using System;
using System.Collections.Generic;

using BrinoTra.Types.Serialization;

namespace BrinoTra.Types
{
	public static class LoadedReports
	{
		private static int currentIndex = -1;
		private static List<MultiImageTraceReport> reports = new List<MultiImageTraceReport>();

		public static int CurrentReportIndex
		{
			get
			{
				return currentIndex;
			}
			set
			{
				// Only the upper bound is checked, so -1 is accepted and means no current report.
				if (value > reports.Count - 1)
				{
					throw new ArgumentOutOfRangeException("CurrentReportIndex", value, "Index out of range");
				}
				currentIndex = value;
			}
		}

		public static MultiImageTraceReport CurrentReport
		{
			get
			{
				// Returns null rather than indexing when nothing is selected or the list is empty.
				if (currentIndex == -1 || reports.Count == 0)
				{
					return null;
				}
				return reports[currentIndex];
			}
		}

		public static int ReportCount
		{
			get { return reports.Count; }
		}
		public static MultiImageTraceReport GetReport(int index)
		{
			return reports[index];
		}

		public static bool AnyDirty
		{
			get
			{
				foreach (MultiImageTraceReport current in reports)
				{
					if (current.IsDirty)
					{
						return true;
					}
				}
				return false;
			}
		}

		public static void UnloadAll()
		{
			reports.Clear();
			// Reset together with the clear so CurrentReport never indexes an empty list.
			currentIndex = -1;
		}

		public static bool UnloadReport(MultiImageTraceReport report)
		{
			//determine index of report to remove
			int index = reports.IndexOf(report);
			//return false if it wasn't in the list
			if (index == -1)
			{
				return false;
			}
			//remove it
			reports.RemoveAt(index);
			//keep the same report current when an earlier one is removed
			if (index < currentIndex)
			{
				currentIndex--;
			}
			//change current index if necessary, which may set it to -1 if last report was removed.
			if (currentIndex >= reports.Count)
			{
				currentIndex = reports.Count - 1;
			}
			return true;
		}

		public static int AddReport(MultiImageTraceReport report, bool setAsCurrent)
		{
			//locate if the report is already in the list.
			int index = reports.IndexOf(report);
			//if it is, throw exception
			if (index != -1)
			{
				Logger.LogError("[LoadedReports::AddReport] The report was already added.");
				throw new InvalidOperationException("Report already added to reports collection");
			}
			//add report to end of list
			reports.Add(report);
			//update index with the new index the report was added at
			index = reports.Count - 1;
			//if set as current, set index.
			if (setAsCurrent)
			{
				currentIndex = index;
			}
			return index;
		}
		public static int IndexOf(MultiImageTraceReport report)
		{
			return reports.IndexOf(report);
		}
	}
}
