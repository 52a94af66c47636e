namespace SolidWorks.Interop.swdocumentmgr
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Only GetDocument and GetSearchOptionObject are declared; the library's ISwDMApplication has
    /// further members.
    /// </summary>
    [Guid("EC65A486-E0E8-42CD-BF7D-272911B2B9E0"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISwDMApplication
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        SwDMDocument GetDocument([In, MarshalAs(UnmanagedType.BStr)] string FullPathName, [In] SwDmDocumentType docType, [In] bool allowReadOnly, out SwDmDocumentOpenError result);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        SwDMSearchOption GetSearchOptionObject();
    }

    [Guid("453E6E97-6541-404F-95A1-9DD3E30B3296")]
    public enum SwDmCustomInfoType
    {
        swDmCustomInfoUnknown,
        swDmCustomInfoText = 30,
        swDmCustomInfoDate = 0x40,
        swDmCustomInfoNumber = 3,
        swDmCustomInfoYesOrNo = 11
    }

    [Guid("B3373D34-0D7B-4E3B-8458-A84D54ECF47C")]
    public enum SwDmDocumentOpenError
    {
        swDmDocumentOpenErrorNone,
        swDmDocumentOpenErrorFail,
        swDmDocumentOpenErrorNonSW,
        swDmDocumentOpenErrorFileNotFound,
        swDmDocumentOpenErrorFileReadOnly,
        swDmDocumentOpenErrorNoLicense,
        swDmDocumentOpenErrorFutureVersion
    }

    [Guid("46AC2AEE-4EE9-4A29-9966-78300320C0F6")]
    public enum SwDmDocumentType
    {
        swDmDocumentUnknown,
        swDmDocumentPart,
        swDmDocumentAssembly,
        swDmDocumentDrawing
    }

    [Guid("DFE025C8-3F62-4EBF-9DD9-7CE27AF2D2A9")]
    public enum SwDmPreviewError
    {
        swDmPreviewErrorNone,
        swDmPreviewErrorFileOpen = 1,
        swDmPreviewErrorNoPreview = 2,
        swDmPreviewErrorMakeBmpFail = 4
    }
}
