/*
 * Holds a named print setup with a copy count and a list of printer settings, one per paper type,
 * serialized by data contract. By default the constructors fill the list with a placeholder item
 * for each paper type value from 0 through UserSize12. A caller can also pass its own items.
 * SetProfile and GetProfile look items up by their Type, so the list works as if keyed by paper
 * type, and the first match wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace BatchProcess.Jobs
{
    /// <summary>
    /// DataContractSerializer does not run constructors, so after deserialization the list and copy
    /// count hold only what the data carried.
    /// </summary>
    [DataContract]
    public class PrinterProfile
    {
        [DataMember]
        public int NumberOfCopies { get; set; }
        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public List<PrinterProfileItem> PrinterProfiles { get; set; }

        public PrinterProfile(Guid id)
        {
            CreateProfiles();
            ID = id;
        }
        public PrinterProfile(Guid id, string name, string description, int numCopies, PrinterProfileItem[] items)
        {
            ID = id;
            Name = name;
            Description = description;
            NumberOfCopies = numCopies;

            PrinterProfiles = new List<PrinterProfileItem>();
            // A null array falls back to the default items, but an empty array leaves the list
            // empty.
            if (items != null)
                PrinterProfiles.AddRange(items);
            else
                CreateProfiles();
        }
        public PrinterProfile()
        {
            ID = Guid.NewGuid();
            NumberOfCopies = 1;

            CreateProfiles();
        }

        private void CreateProfiles()
        {
            PrinterProfiles = new List<PrinterProfileItem>();
            // Treats each integer from 0 to UserSize12 as a paper type. Items after
            // UserSizeDefault are marked editable, and the earlier ones are not.
            for (int i = 0; i <= (int)PrinterPaperType.UserSize12; i++) {
                PrinterProfiles.Add(new PrinterProfileItem(string.Empty, true, -1, -1, -1, -1, -1, -1, (PrinterPaperType)i, i > (int)PrinterPaperType.UserSizeDefault));
            }
        }

        internal void SetProfile(PrinterPaperType printerPaperType, PrinterProfileItem printerProfileItem)
        {
            // The caller's item gets its Type overwritten before the lookup, so a stored item
            // always matches its slot.
            printerProfileItem.Type = printerPaperType;
            PrinterProfileItem profile = PrinterProfiles.FirstOrDefault(f => f.Type == printerPaperType);
            // Replaces the first item of that type in place, keeping list order, or appends one
            // when none exists. Any later duplicates stay untouched.
            if (profile == null)
                PrinterProfiles.Add(printerProfileItem);
            else
                PrinterProfiles[PrinterProfiles.IndexOf(profile)] = printerProfileItem;
        }
        internal PrinterProfileItem GetProfile(PrinterPaperType printerPaperType)
        {
            // Returns null when no item has this type, e.g. on a list built from an empty array.
            return PrinterProfiles.FirstOrDefault(f => f.Type == printerPaperType);
        }
    }
    [DataContract]
    public class PrinterProfileItem
    {
        [DataMember]
        public string Printer { get; set; }
        [DataMember]
        public PrinterPaperType Type { get; set; }
        [DataMember]
        public int PaperSizeKind { get; set; }
        [DataMember]
        public double Width { get; set; }
        [DataMember]
        public double Height { get; set; }
        [DataMember]
        public int SourceTray { get; set; }
        [DataMember]
        public int DrawingColor { get; set; }
        [DataMember]
        public int Orientation { get; set; }
        [DataMember]
        public bool ScaleToFit { get; set; }
        [DataMember]
        public bool EditableSize { get; set; }


        public PrinterProfileItem(string printer, bool scaleToFit, int paperSizeKind, double width, double height, int orientation, int sourceTray, int drawingColor, PrinterPaperType type, bool editableSize)
        {
            Printer = printer;
            ScaleToFit = scaleToFit;

            PaperSizeKind = paperSizeKind;
            Width = width;
            Height = height;
            Orientation = orientation;
            SourceTray = sourceTray;
            DrawingColor = drawingColor;

            Type = type;
            EditableSize = editableSize;
        }

        /// <summary>
        /// An item of one of the fixed paper sizes (not editable), as the online import gives it;
        /// SetProfile sets its type.
        /// </summary>
        public PrinterProfileItem(string printer, bool scaleToFit)
            : this(printer, scaleToFit, -1, -1, -1, -1, -1, -1, PrinterPaperType.UserSizeDefault, false)
        {
        }

        /// <summary>
        /// Numeric settings start at -1, the same values CreateProfiles uses. The item is editable
        /// and has type UserSizeDefault.
        /// </summary>
        public PrinterProfileItem()
        {
            Printer = string.Empty;
            ScaleToFit = true;
            PaperSizeKind = -1;
            Orientation = -1;
            SourceTray = -1;
            DrawingColor = -1;
            Width = -1;
            Height = -1;
            Type = PrinterPaperType.UserSizeDefault;
            EditableSize = true;
        }

        public override string ToString()
        {
            // Shows the printer name, plus a suffix when scaling, e.g. Plotter1 becomes Plotter1
            // (ScaleToFit).
            return Printer + (ScaleToFit ? " (ScaleToFit)" : "");
        }
    }
}
