/*
 * Holds the settings of a drawing save-as job: filename rule, save location, the formats to save,
 * three flags for single PDF, eDrawings and DXF/DWG output, and a sheet black or white list, all
 * serialized as a data contract with the JobItem fields. ProcessSheets filters a drawing's sheet
 * names through that list, using the same rule as PrintItem.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using BatchProcess.Core.Jobs;

namespace BatchProcess.Jobs
{
    [DataContract]
    public class SaveDrawingAsItem : JobItem
    {
        [DataMember]
        public Guid ID { get; set; }
        [DataMember]
        public string FilenameRule { get; set; }
        [DataMember]
        public string SaveLocation { get; set; }
        [DataMember]
        public string SaveAsFormats { get; set; }
        [DataMember]
        public bool SaveSheetToSinglePDF { get; set; }
        [DataMember]
        public bool SaveSheetToSingleEDRW { get; set; }
        [DataMember]
        public bool SaveSheetToSingleDXFDWG { get; set; }
        /// <summary>
        /// "B" (black list) or "W" (white list) followed by the sheet names joined by '@'.
        /// </summary>
        [DataMember]
        public string BlackWhiteList { get; set; }

        public SaveDrawingAsItem()
            : base(Guid.NewGuid(), JobType.SaveDrawingJobs.ToString(), string.Empty, string.Empty, false)
        {
            ID = Guid.NewGuid();
            // "B" with no names is an empty black list, so ProcessSheets keeps every sheet. The
            // list must hold at least its letter, because the item parsing calls Substring(1),
            // which throws on an empty string.
            BlackWhiteList = "B";
        }

        public SaveDrawingAsItem(Guid id, Guid jobID, string name, string description, string filenameRule, string saveLocation, string saveAsFormats, bool singlePDF, bool singleEDRW, bool singleDXFDWG, string blackWhiteList)
            : base(jobID, JobType.SaveDrawingJobs.ToString(), name, description, false)
        {
            ID = id;
            FilenameRule = filenameRule;
            SaveLocation = saveLocation;
            SaveAsFormats = saveAsFormats;
            SaveSheetToSinglePDF = singlePDF;
            SaveSheetToSingleEDRW = singleEDRW;
            SaveSheetToSingleDXFDWG = singleDXFDWG;
            BlackWhiteList = blackWhiteList;
        }

        /// <summary>
        /// The sheets to save, in their order, as the black or white list allows.
        /// </summary>
        public string[] ProcessSheets(string[] sheetNames)
        {
            // List entries are trimmed and compared with each sheet name ignoring case, and Where
            // keeps the input order. For example, "WSheet1@Sheet3" over Sheet1, Sheet2 and sheet3
            // gives Sheet1 and sheet3, while "BSheet1@Sheet3" gives Sheet2.
            return sheetNames.Where(f => PrintItem.ProcessSheet(BlackWhiteList, f)).ToArray();
        }
    }
}
