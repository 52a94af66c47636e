namespace SolidWorks.Interop.sldworks
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event delegates return int as the COM event sink expects; the TypeIdentifier strings tie
    /// each one to the embedded type library.
    /// </summary>
    [TypeIdentifier("83A33D31-27C5-11CE-BFD4-00400513BB57", "SolidWorks.Interop.sldworks.DAssemblyDocEvents_ActiveConfigChangePostNotifyEventHandler")]
    public delegate int DAssemblyDocEvents_ActiveConfigChangePostNotifyEventHandler();

    [TypeIdentifier("83A33D31-27C5-11CE-BFD4-00400513BB57", "SolidWorks.Interop.sldworks.DAssemblyDocEvents_DestroyNotifyEventHandler")]
    public delegate int DAssemblyDocEvents_DestroyNotifyEventHandler();

    /// <summary>
    /// saveType and FileName arrive as raw COM values; FileName is marshalled as a BSTR.
    /// </summary>
    [TypeIdentifier("83A33D31-27C5-11CE-BFD4-00400513BB57", "SolidWorks.Interop.sldworks.DAssemblyDocEvents_FileSavePostNotifyEventHandler")]
    public delegate int DAssemblyDocEvents_FileSavePostNotifyEventHandler(int saveType, [MarshalAs(UnmanagedType.BStr)] string FileName);

    [TypeIdentifier("83A33D31-27C5-11CE-BFD4-00400513BB57", "SolidWorks.Interop.sldworks.DDrawingDocEvents_DestroyNotifyEventHandler")]
    public delegate int DDrawingDocEvents_DestroyNotifyEventHandler();

    [TypeIdentifier("83A33D31-27C5-11CE-BFD4-00400513BB57", "SolidWorks.Interop.sldworks.DDrawingDocEvents_FileSavePostNotifyEventHandler")]
    public delegate int DDrawingDocEvents_FileSavePostNotifyEventHandler(int saveType, [MarshalAs(UnmanagedType.BStr)] string FileName);

    [TypeIdentifier("83A33D31-27C5-11CE-BFD4-00400513BB57", "SolidWorks.Interop.sldworks.DPartDocEvents_DestroyNotifyEventHandler")]
    public delegate int DPartDocEvents_DestroyNotifyEventHandler();

    [TypeIdentifier("83A33D31-27C5-11CE-BFD4-00400513BB57", "SolidWorks.Interop.sldworks.DPartDocEvents_FileSavePostNotifyEventHandler")]
    public delegate int DPartDocEvents_FileSavePostNotifyEventHandler(int saveType, [MarshalAs(UnmanagedType.BStr)] string FileName);

    [TypeIdentifier("83A33D31-27C5-11CE-BFD4-00400513BB57", "SolidWorks.Interop.sldworks.DSldWorksEvents_ActiveModelDocChangeNotifyEventHandler")]
    public delegate int DSldWorksEvents_ActiveModelDocChangeNotifyEventHandler();

    [TypeIdentifier("83A33D31-27C5-11CE-BFD4-00400513BB57", "SolidWorks.Interop.sldworks.DSldWorksEvents_FileOpenPostNotifyEventHandler")]
    public delegate int DSldWorksEvents_FileOpenPostNotifyEventHandler([MarshalAs(UnmanagedType.BStr)] string FileName);

    [TypeIdentifier("83A33D31-27C5-11CE-BFD4-00400513BB57", "SolidWorks.Interop.sldworks.DSldWorksEvents_FileOpenPreNotifyEventHandler")]
    public delegate int DSldWorksEvents_FileOpenPreNotifyEventHandler([MarshalAs(UnmanagedType.BStr)] string FileName);

    /// <summary>
    /// Embedded interop view of the model document; DispIds must match the library exactly, or
    /// calls reach the wrong member.
    /// </summary>
    [Guid("B90793FB-EF3D-4B80-A5C4-99959CDB6CEB"), TypeIdentifier, ComImport]
    public interface IModelDoc2
    {
        [DispId(0x100af)]
        SelectionMgr ISelectionManager { [DispId(0x100af), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x10048), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetPathName();
        /// <summary>
        /// Returns an int that corresponds to swDocumentTypes_e, for example 2 for an assembly; it
        /// hides object.GetType.
        /// </summary>
        [DispId(0x10049), MethodImpl(MethodImplOptions.InternalCall)]
        int GetType();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10051)]
        void WindowRedraw();
        [DispId(0x100e1)]
        bool Visible { [DispId(0x100e1), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0x100e1), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10132)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Configuration IGetActiveConfiguration();
        /// <summary>
        /// Indexer exposed as SummaryInfo, addressed by a field ID, with both get and set going
        /// through the same DispId.
        /// </summary>
        [IndexerName("SummaryInfo"), DispId(0x10189)]
        string this[[In] int FieldId] { [DispId(0x10189), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x10189), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Returns a VARIANT that holds an array of configuration names; callers cast it before
        /// iterating.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x101b4)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetConfigurationNames();
        /// <summary>
        /// CustomInfo2 is a parameterised COM property, so get and set are separate SpecialName
        /// methods that share one DispId.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x101c4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_CustomInfo2([In, MarshalAs(UnmanagedType.BStr)] string Configuration, [In, MarshalAs(UnmanagedType.BStr)] string FieldName);
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x101c4)]
        void set_CustomInfo2([In, MarshalAs(UnmanagedType.BStr)] string Configuration, [In, MarshalAs(UnmanagedType.BStr)] string FieldName, [In, MarshalAs(UnmanagedType.BStr)] string Retval);
        [DispId(0x101d5), MethodImpl(MethodImplOptions.InternalCall)]
        int GetFeatureCount();
        /// <summary>
        /// Counts back from the last feature, with Num as the offset from the end.
        /// </summary>
        [DispId(0x101d6), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object FeatureByPositionReverse([In] int Num);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10200)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetConfigurationByName([In, MarshalAs(UnmanagedType.BStr)] string Name);
        [DispId(0x10224), MethodImpl(MethodImplOptions.InternalCall)]
        bool ShowConfiguration2([In, MarshalAs(UnmanagedType.BStr)] string ConfigurationName);
        /// <summary>
        /// Returns a VARIANT array; the three flags control traversal, search and read-only info.
        /// </summary>
        [DispId(0x10241), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetDependencies2([In] bool Traverseflag, [In] bool Searchflag, [In] bool AddReadOnlyInfo);
        /// <summary>
        /// TopOnly set to true rebuilds only the top-level document, not its references.
        /// </summary>
        [DispId(0x102b3), MethodImpl(MethodImplOptions.InternalCall)]
        bool ForceRebuild3([In] bool TopOnly);
        [DispId(0x102f5)]
        object PageSetup { [DispId(0x102f5), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        /// <summary>
        /// Errors and Warnings are in/out bit masks matching swFileSaveError_e and
        /// swFileSaveWarning_e, so callers should start them at 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x102f8)]
        bool SaveAs4([In, MarshalAs(UnmanagedType.BStr)] string Name, [In] int Version, [In] int Options, [In, Out] ref int Errors, [In, Out] ref int Warnings);
        /// <summary>
        /// Save3 reports through the same in/out error and warning masks as SaveAs4.
        /// </summary>
        [DispId(0x102f9), MethodImpl(MethodImplOptions.InternalCall)]
        bool Save3([In] int Options, [In, Out] ref int Errors, [In, Out] ref int Warnings);
        [DispId(0x10302)]
        ModelDocExtension Extension { [DispId(0x10302), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x10303)]
        ConfigurationManager ConfigurationManager { [DispId(0x10303), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
