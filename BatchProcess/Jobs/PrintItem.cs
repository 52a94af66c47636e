using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BatchProcess.Core.Jobs;

namespace BatchProcess.Jobs
{
    [DataContract]
    public class PrintItem : JobItem
    {
        [DataMember]
        public Guid ID { get; set; }
        [DataMember]
        public PrinterProfile Profile { get; set; }
        /// <summary>
        /// 1-based sheet numbers and ranges, e.g. "1-2, 4"; empty prints every sheet.
        /// </summary>
        [DataMember]
        public string PrintRange { get; set; }
        /// <summary>
        /// "B" (black list) or "W" (white list) followed by the sheet names joined by '@'.
        /// </summary>
        [DataMember]
        public string BlackWhiteList { get; set; }
        [DataMember]
        public bool PrintModels { get; set; }
        [DataMember]
        public bool PrintDrawings { get; set; }

        public bool IsBlackList
        {
            get { return BlackWhiteList.StartsWith("B"); }
        }

        public PrintItem()
            : base(Guid.NewGuid(), JobType.PrintJobs.ToString(), string.Empty, string.Empty, false)
        {
            ID = Guid.NewGuid();
            PrintRange = string.Empty;
            BlackWhiteList = "B";
        }

        public PrintItem(Guid id, Guid jobID, string name, string description, PrinterProfile profile, string printRange, string blackWhiteList, bool printModels, bool printDrawings)
            : base(jobID, JobType.PrintJobs.ToString(), name, description, false)
        {
            ID = id;
            Profile = profile;
            PrintRange = printRange;
            BlackWhiteList = blackWhiteList;
            PrintModels = printModels;
            PrintDrawings = printDrawings;
        }

        public string[] BlackWhiteListItems()
        {
            return BlackWhiteListItems(BlackWhiteList);
        }

        /// <summary>
        /// The sheet numbers of the print range: "1-2, 4" gives 1, 2 and 4.
        /// </summary>
        public List<int> GetPrintRange()
        {
            List<int> sheets = new List<int>();
            foreach (string part in PrintRange.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] bounds = part.Split('-');
                int first = int.Parse(bounds[0].Trim());
                int last = int.Parse(bounds[bounds.Length - 1].Trim());
                for (int sheet = first; sheet <= last; sheet++)
                    sheets.Add(sheet);
            }
            return sheets;
        }

        /// <summary>
        /// A black list prints every sheet not named in it, a white list only the sheets named.
        /// </summary>
        public bool ProcessSheet(string sheetName)
        {
            return ProcessSheet(BlackWhiteList, sheetName);
        }

        /// <summary>
        /// The printer profile item for a sheet: paper sizes 0 to 11 (swDwgPaperSizes_e) take the
        /// item of the same PrinterPaperType; a user-defined size (12) takes the user size item
        /// whose width and height (mm) match, else the default user size item.
        /// </summary>
        public PrinterProfileItem GetProfile(int paperSize, double width, double height)
        {
            if (paperSize < (int)PrinterPaperType.UserSizeDefault)
                return Profile.GetProfile((PrinterPaperType)paperSize);

            return Profile.PrinterProfiles.FirstOrDefault(f => f.Type > PrinterPaperType.UserSizeDefault
                    && Math.Abs(f.Width - width) < 0.5 && Math.Abs(f.Height - height) < 0.5)
                ?? Profile.GetProfile(PrinterPaperType.UserSizeDefault);
        }

        internal static string[] BlackWhiteListItems(string blackWhiteList)
        {
            return blackWhiteList.Substring(1).Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
        }

        internal static bool ProcessSheet(string blackWhiteList, string sheetName)
        {
            bool listed = BlackWhiteListItems(blackWhiteList).Any(f => string.Equals(f.Trim(), sheetName, StringComparison.InvariantCultureIgnoreCase));
            return blackWhiteList.StartsWith("B") ? !listed : listed;
        }
    }
}
