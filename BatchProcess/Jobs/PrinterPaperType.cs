using System.Windows.Forms;
using System.Drawing.Printing;
using Newtonsoft.Json;

namespace BatchProcess.Jobs
{
    /// <summary>
    /// Defines the different types of paper sizes that can be used by the printer
    /// </summary>
    public enum PrinterPaperType
    {
        /// <summary>
        /// Set paper size to ASize
        /// </summary>
        ASize = 0,	

        /// <summary>
        /// Set paper size to AVertical
        /// </summary>
        AVerticalSize = 1, 	

        /// <summary>
        /// Set paper size to BSize
        /// </summary>
        BSize = 2,

        /// <summary>
        /// Set paper size to CSize
        /// </summary>
        CSize = 3,

        /// <summary>
        /// Set paper size to DSize
        /// </summary>
        DSize = 4,

        /// <summary>
        /// Set paper size to ESize
        /// </summary>
        ESize = 5,	

        /// <summary>
        /// Set paper size to A4Size
        /// </summary>
        A4Size = 6,

        /// <summary>
        /// Set paper size to A4Vertical
        /// </summary>
        A4VerticalSize = 7,

        /// <summary>
        /// Set paper size to A3Size
        /// </summary>
        A3Size = 8,

        /// <summary>
        /// Set paper size to A2Size
        /// </summary>
        A2Size = 9,

        /// <summary>
        /// Set paper size to A1Size
        /// </summary>
        A1Size = 10,

        /// <summary>
        /// Set paper size to A0Size
        /// </summary>
        A0Size = 11,

        /// <summary>
        /// Set paper size to UserSizeDefault
        /// </summary>
        UserSizeDefault = 12,

        /// <summary>
        /// Set paper size to UserSize1
        /// </summary>
        UserSize1 = 13, 

        /// <summary>
        /// Set paper size to UserSize2
        /// </summary>
        UserSize2 = 14,

        /// <summary>
        /// Set paper size to UserSize3
        /// </summary>
        UserSize3 = 15,

        /// <summary>
        /// Set paper size to UserSize4
        /// </summary>
        UserSize4 = 16,

        /// <summary>
        /// Set paper size to UserSize5	
        /// </summary>
        UserSize5 = 17,	
	
        /// <summary>
        /// Set paper size to UserSize6	
        /// </summary>
        UserSize6 = 18,

        /// <summary>
        /// Set paper size to UserSize7	
        /// </summary>
        UserSize7 = 19,

        /// <summary>
        /// Set paper size to UserSize8	
        /// </summary>
        UserSize8 = 20,

        /// <summary>
        /// Set paper size to UserSize9	
        /// </summary>
        UserSize9 = 21,

        /// <summary>
        /// Set paper size to UserSize10
        /// </summary>
        UserSize10 = 22,

        /// <summary>
        /// Set paper size to UserSize11
        /// </summary>
        UserSize11 = 23,

        /// <summary>
        /// Set paper size to UserSize12
        /// </summary>
        UserSize12 = 24
    };
}
