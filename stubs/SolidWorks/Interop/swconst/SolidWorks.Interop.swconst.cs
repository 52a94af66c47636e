namespace SolidWorks.Interop.swconst
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Order matters: values start at 0 and match the int returned by IModelDoc2.GetType.
    /// </summary>
    [Guid("55A9AAAE-97D1-4621-A5A9-21A67CDCE87A")]
    public enum swDocumentTypes_e
    {
        swDocNONE,
        swDocPART,
        swDocASSEMBLY,
        swDocDRAWING,
        swDocSDM,
        swDocLAYOUT,
        swDocIMPORTED_PART,
        swDocIMPORTED_ASSEMBLY
    }

    /// <summary>
    /// Flag values, so several errors may be combined in one Errors mask, for example 0x2 | 0x10 =
    /// 0x12.
    /// </summary>
    [Guid("DF330771-B47D-4397-ACC7-79FDE1321B4D")]
    public enum swFileSaveError_e
    {
        swGenericSaveError = 1,
        swReadOnlySaveError = 2,
        swFileNameEmpty = 4,
        swFileNameContainsAtSign = 8,
        swFileLockError = 0x10,
        swFileSaveFormatNotAvailable = 0x20,
        swFileSaveWithRebuildError = 0x40,
        swFileSaveAsDoNotOverwrite = 0x80,
        swFileSaveAsInvalidFileExtension = 0x100,
        swFileSaveAsNoSelection = 0x200,
        swFileSaveAsBadEDrawingsVersion = 0x400,
        swFileSaveAsNameExceedsMaxPathLength = 0x800,
        swFileSaveAsNotSupported = 0x1000,
        swFileSaveRequiresSavingReferences = 0x2000
    }

    /// <summary>
    /// Also flags; one Warnings mask can hold several, for example 0x1 | 0x2 = 3.
    /// </summary>
    [Guid("151C8B13-209B-4677-8309-89E3EB5FE5CD")]
    public enum swFileSaveWarning_e
    {
        swFileSaveWarning_RebuildError = 1,
        swFileSaveWarning_NeedsRebuild = 2,
        swFileSaveWarning_ViewsNeedUpdate = 4,
        swFileSaveWarning_AnimatorNeedToSolve = 8,
        swFileSaveWarning_AnimatorFeatureEdits = 0x10,
        swFileSaveWarning_EdrwingsBadSelection = 0x20,
        swFileSaveWarning_AnimatorLightEdits = 0x40,
        swFileSaveWarning_AnimatorCameraViews = 0x80,
        swFileSaveWarning_AnimatorSectionViews = 0x100,
        swFileSaveWarning_MissingOLEObjects = 0x200,
        swFileSaveWarning_OpenedViewOnly = 0x400,
        swFileSaveWarning_XmlInvalid = 0x800
    }

    /// <summary>
    /// Combine with OR, for example Silent | ReadOnly = 3.
    /// </summary>
    [Guid("F8C30B65-20A5-4DA0-8003-D3D6C78E69C4")]
    public enum swOpenDocOptions_e
    {
        swOpenDocOptions_Silent = 1,
        swOpenDocOptions_ReadOnly = 2,
        swOpenDocOptions_ViewOnly = 4,
        swOpenDocOptions_RapidDraft = 8,
        swOpenDocOptions_LoadModel = 0x10,
        swOpenDocOptions_AutoMissingConfig = 0x20,
        swOpenDocOptions_OverrideDefaultLoadLightweight = 0x40,
        swOpenDocOptions_LoadLightweight = 0x80,
        swOpenDocOptions_DontLoadHiddenComponents = 0x100,
        swOpenDocOptions_LoadExternalReferencesInMemory = 0x200
    }
}
