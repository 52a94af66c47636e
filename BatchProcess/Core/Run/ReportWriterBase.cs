/*
 * Collects report entries grouped by class and counts how many classes passed, warned or failed.
 * Calls must run Begin, then for each class StartClass, any number of WriteEntry and EndClass, and
 * finally End. StartClass throws while a class is still open, and WriteEntry and EndClass throw
 * when none is. Two flags hold the worst level seen in the open class, and EndClass turns them
 * into one count before resetting them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BatchProcess.Core.Support;
using BatchProcess.Core.Support.Exceptions;

namespace BatchProcess.Core.Run
{
	class ReportItem
	{
		public String Description { get; set; }
		public VerboseLevel Level { get; set; }

		public ReportItem(String description, VerboseLevel level)
		{
			Description = description;
			Level = level;
		}
	}

	class ReportClass
	{
		public String Description { get; set; }
		public String ClassName { get; set; }

		/// <summary>
		/// Returns the live list, so entries added through AddEntry appear in the report.
		/// </summary>
		public System.Collections.Generic.List<ReportItem> Entries { get { return mReportItems; } }
		readonly System.Collections.Generic.List<ReportItem> mReportItems = new System.Collections.Generic.List<ReportItem>();

		public ReportClass(String description, String className)
		{
			Description = description;
			ClassName = className;
		}

		public void AddEntry(String description, VerboseLevel level)
		{
			Entries.Add(new ReportItem(description, level));
		}
	}

	internal class ReportWriterBase
	{
		protected DateTime StartTime { get; set; }
		protected DateTime EndTime { get; set; }
		public int TotalFiles { get; set; }
		public int TotalFilesPassed { get; set; }
		public int TotalFilesFailed { get; set; }
		public int TotalFilesWarning { get; set; }

		bool mHasErrored = false;
		bool mHasWarning = false;

		protected List<ReportClass> mReportClasses = new List<ReportClass>();
		protected ReportClass mCurrentClass = null;

		public void Begin()
		{
			// Clears earlier classes and flags so an instance can be reused for another run; the
			// counters, including TotalFiles, are left as they are.
			mReportClasses.Clear();
			mCurrentClass = null;
			mHasErrored = false;
			mHasWarning = false;

			StartTime = System.DateTime.Now;
		}

		public void StartClass(String description, String className)
		{
			if (mCurrentClass != null)
				throw new ReporterException(String.Format(LocalizedResources.RptClassNotEnded, mCurrentClass.ClassName));

			mCurrentClass = new ReportClass(description, className);
		}

		public void WriteEntry(String description, VerboseLevel level)
		{
			if (mCurrentClass == null)
				throw new NullReferenceException("mCurrentClass");
			mCurrentClass.AddEntry(description, level);

			// See if we've hit a new level set on this run (iteration over an item), we only keep track of errors and warnings
			if (level == VerboseLevel.Error && !mHasErrored)
			{
				if(mHasWarning)
					TotalFilesWarning--;
				TotalFilesFailed++;
				mHasErrored = true;
			}
			else if (level == VerboseLevel.Warning && !mHasWarning && !mHasErrored)
			{
				TotalFilesWarning++;
				mHasWarning = true;
			}
		}

		public void EndClass()
		{
			if (mCurrentClass == null)
				throw new ReporterException(LocalizedResources.RptClassNotStarted);

			mReportClasses.Add(mCurrentClass);
			mCurrentClass = null;

			// A class with no error or warning entries, including one with no entries at all,
			// counts as passed.
			if (!mHasWarning && !mHasErrored)
				TotalFilesPassed++;
			mHasErrored = false;
			mHasWarning = false;
		}

		public virtual String End()
		{
			System.Text.StringBuilder textOutput = new System.Text.StringBuilder();

			// Write all the classes to the text output
			foreach (ReportClass rc in mReportClasses)
			{
				textOutput.AppendLine(rc.Description + " (" + rc.ClassName + ")");
				foreach (ReportItem ri in rc.Entries)
				{
					textOutput.AppendLine("    " + ri.Description + " : " + ri.Level);
				}
			}

			return textOutput.ToString();
		}
	}
}
