/*
 * Pairs a tag type with optional file information and a settable flag marking the tag as filtered
 * out.
 */
using System;

namespace BatchProcess.Core.PDM
{
    public class PDMTag
    {
        public PDMTagType Type { get; set; }

        public PDMFileInformation FileInfo { get; set; }

        public bool FilteredOut { get; set; }

        /// <summary>
        /// Leaves FileInfo null and FilteredOut false.
        /// </summary>
        public PDMTag(PDMTagType type)
        {
            Type = type;
        }

        public PDMTag(PDMTagType type, PDMFileInformation fileInfo)
        {
            Type = type;
            FileInfo = fileInfo;
        }
    }
}
