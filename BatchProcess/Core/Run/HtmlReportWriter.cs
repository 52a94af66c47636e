/*
 * Builds the end-of-run report as one HTML string from the counters and class entries collected by
 * ReportWriterBase. End stamps EndTime, then writes a summary table of times and file count. Next
 * comes a stacked bar whose cells are sized by the pass, warning and fail shares. Last is one
 * bordered table per recorded class, listing each entry with a row colour picked from its level.
 * It replaces the base plain-text output entirely and relies on Begin having set StartTime.
 */
using System;
using System.Text;
using BatchProcess.Core.Support;

namespace BatchProcess.Core.Run
{
	internal class HtmlReportWriter : ReportWriterBase
	{
		public override String End()
		{
            // EndTime is set here, so the duration below runs from Begin to this call.
            EndTime = DateTime.Now;

            System.Text.StringBuilder htmlOutput = new StringBuilder();
			htmlOutput.AppendLine("<html><head><title>BatchProcess Report</title></head>" +
            "<style type=\"text/css\">" +
            "table {" +
            "border-width: 1px; border-spacing: 2px;\t" +
            "border-style: dashed; border-color: green;" +
            "border-collapse: separate;\t" +
            "background-color: white; " +
            "}" +
            "table th {\t" +
            "align: left; border-width: 0px;\t" +
            "padding: 3px; border-style: none; " +
            "}table td {\t" +
            "border-width: 0px; padding: 3px;" +
            "}</style>");
            htmlOutput.AppendLine("<body style=\"font-family:arial\">");
            htmlOutput.AppendLine("<h1>" + "BatchProcess Report" + "</h1>");
			htmlOutput.AppendLine("<table border=\"0\" width=\"100%\">");

            String rowOutput = "<tr style=\"background:white; color=black;\"><th align=\"left\">{0}</th>"
								+ "<td align=\"left\" width=\"100%\">{1}</td></tr>";
			// Spaces in labels become &nbsp; so the header cell does not wrap beside the 100%-wide
			// value cell. Times use a 24-hour clock, e.g. 14:05.
			htmlOutput.AppendLine(String.Format(rowOutput, "Start time:".Replace(" ", "&nbsp;"), StartTime.ToString("MM/dd/yyyy H:mm")));
			htmlOutput.AppendLine(String.Format(rowOutput, "End time:".Replace(" ", "&nbsp;"), EndTime.ToString("MM/dd/yyyy H:mm")));
			// Elapsed time is given in minutes rounded to two places, e.g. a 90-second run shows
			// 1.5 minutes.
			htmlOutput.AppendLine(String.Format(rowOutput, "Time to complete:".Replace(" ", "&nbsp;"), Math.Round(EndTime.Subtract(StartTime).TotalMinutes, 2).ToString() + " minutes"));
			htmlOutput.AppendLine(String.Format(rowOutput, "Files processed:".Replace(" ", "&nbsp;"), TotalFiles));

			htmlOutput.AppendLine("</table>");

			// Shares are percentages of TotalFiles, which callers set; e.g. 3 files with 1 passed
			// gives a pass width of about 33.33%.
			float pass = ((float)TotalFilesPassed) / TotalFiles * 100;
			float warning = ((float)TotalFilesWarning) / TotalFiles * 100;
			float fail = ((float)TotalFilesFailed) / TotalFiles * 100;
			htmlOutput.AppendLine("<table border=\"0\" width=\"100%\">");
			htmlOutput.AppendLine("<tr style=\"background:white; color=black;\">");
			// A segment is written only when its count is non-zero, so an empty category leaves no
			// cell in the bar.
			if (TotalFilesPassed > 0) htmlOutput.AppendLine(String.Format("<th style=\"background:green;\" width=\"{0}%\">{1}</th>", pass, TotalFilesPassed));
			if (TotalFilesWarning > 0) htmlOutput.AppendLine(String.Format("<th style=\"background:yellow;\" width=\"{0}%\">{1}</th>", warning, TotalFilesWarning));
			if (TotalFilesFailed > 0) htmlOutput.AppendLine(String.Format("<th style=\"background:red;\" width=\"{0}%\">{1}</th>", fail, TotalFilesFailed));

			htmlOutput.AppendLine("</tr>");
			htmlOutput.AppendLine("</table>");

			htmlOutput.AppendLine("<br />");

			foreach (ReportClass rc in mReportClasses)
			{
				htmlOutput.AppendLine("<table border=\"1\" width=\"100%\">");
				htmlOutput.AppendLine("<caption style=\"font-size:18px; color:blue\" align=\"left\"><em>" + rc.Description + " (" + rc.ClassName + ")</em></caption>");
				htmlOutput.AppendLine("<tr style=\"background:black; color:white\"><th width=\"100%\">Description</th><th>Level</th></tr>");
				foreach (ReportItem ri in rc.Entries)
				{
					// Information rows are green, Warning rows yellow, and any other level red.
					String color = ri.Level == VerboseLevel.Information ? "lightgreen" : ri.Level == VerboseLevel.Warning ? "#FF9" : "#F99";

					// The level column shows the enum member name.
					htmlOutput.AppendLine("<tr style=\"background:" + color + "\"><td>" + ri.Description + "</td><td>" + ri.Level + "</td></tr>");
				}
				htmlOutput.AppendLine("</table>");
			}

			// Finish document
			htmlOutput.AppendLine("</body></html>");

			return htmlOutput.ToString();
		}
	}
}
