/*
 * Records one produced report: its ID and type, the generated value and location, the assembly
 * path, the prompt answers, the user and machine that created it, and when.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BatchProcess.Core.Reports;

namespace BatchProcess.Core.Reports
{
    internal class ReportResult
    {
        public Guid ID { get; set; }
        public ReportType Type { get; set; }
        public String AssemblyPath { get; set; }
        public String Value { get; set; }
        public String Location { get; set; }
        public List<ReportPromptResult> Prompts { get; set; }
        public String UserName { get; set; }
        public String MachineName { get; set; }
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Parameter order differs from property order, with creationDate third and assemblyPath
        /// after location. The prompts list is stored by reference and not copied.
        /// </summary>
        public ReportResult(Guid id, ReportType type, DateTime creationDate, String value, String location, String assemblyPath, List<ReportPromptResult> prompts, String username, String machineName)
        {
            ID = id;
            Type = type;
            CreationDate = creationDate;
            Value = value;
            Location = location;
            AssemblyPath = assemblyPath;
            Prompts = prompts;
            UserName = username;
            MachineName = machineName;
        }
    }
}
