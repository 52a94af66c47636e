// Stand-in for the SOLIDWORKS constants library (swconst): the enums for drawing sheets, export, save as, page setup,
// message boxes and summary info that the project uses, with only the members it uses.
namespace SolidWorks.Interop.swconst
{
    public enum swDwgPaperSizes_e { swDwgPapersUserDefined = 12 }

    public enum swDwgTemplates_e { swDwgTemplateCustom = 12, swDwgTemplateNone = 13 }

    public enum swExportDataFileType_e { swExportPdfData = 1 }

    public enum swExportDataSheetsToExport_e { swExportData_ExportCurrentSheet = 2, swExportData_ExportSpecifiedSheets = 3 }

    public enum swExportFlatPatternViewOptions_e { swExportFlatPatternOption_RemoveBends = 1 }

    public enum swMessageBoxBtn_e { swMbOk = 2 }

    public enum swMessageBoxIcon_e { swMbInformation = 2 }

    public enum swPageSetupInUse_e { swPageSetupInUse_DrawingSheet = 2 }

    public enum swSaveAsOptions_e { swSaveAsOptions_Silent = 1, swSaveAsOptions_Copy = 2, swSaveAsOptions_SaveReferenced = 4 }

    public enum swSaveAsVersion_e { swSaveAsCurrentVersion = 0 }

    public enum swSummInfoField_e { swSumInfoTitle = 0, swSumInfoSubject = 1, swSumInfoAuthor = 2, swSumInfoKeywords = 3, swSumInfoComment = 4 }
}
