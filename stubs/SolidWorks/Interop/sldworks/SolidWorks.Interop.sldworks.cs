namespace SolidWorks.Interop.sldworks
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event delegates return int as the COM event sink expects. No TypeIdentifier: these are not
    /// embedded types, and compilers hide embedded types of a referenced assembly.
    /// </summary>
    public delegate int DAssemblyDocEvents_ActiveConfigChangePostNotifyEventHandler();

    public delegate int DAssemblyDocEvents_DestroyNotifyEventHandler();

    /// <summary>
    /// saveType and FileName arrive as raw COM values; FileName is marshalled as a BSTR.
    /// </summary>
    public delegate int DAssemblyDocEvents_FileSavePostNotifyEventHandler(int saveType, [MarshalAs(UnmanagedType.BStr)] string FileName);

    public delegate int DDrawingDocEvents_DestroyNotifyEventHandler();

    public delegate int DDrawingDocEvents_FileSavePostNotifyEventHandler(int saveType, [MarshalAs(UnmanagedType.BStr)] string FileName);

    public delegate int DPartDocEvents_DestroyNotifyEventHandler();

    public delegate int DPartDocEvents_FileSavePostNotifyEventHandler(int saveType, [MarshalAs(UnmanagedType.BStr)] string FileName);

    public delegate int DSldWorksEvents_ActiveModelDocChangeNotifyEventHandler();

    public delegate int DSldWorksEvents_FileOpenPostNotifyEventHandler([MarshalAs(UnmanagedType.BStr)] string FileName);

    public delegate int DSldWorksEvents_FileOpenPreNotifyEventHandler([MarshalAs(UnmanagedType.BStr)] string FileName);

    /// <summary>
    /// Interop view of the model document; DispIds must match the library exactly, or
    /// calls reach the wrong member.
    /// </summary>
    [Guid("B90793FB-EF3D-4B80-A5C4-99959CDB6CEB"), ComImport]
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
        /// Sets the SummaryInfo field given by its ID (swSummInfoField_e); callers call it as a method.
        /// </summary>
        [DispId(0x10189)]
        void set_SummaryInfo([In] int FieldId, [In, MarshalAs(UnmanagedType.BStr)] string Value);
        /// <summary>
        /// Returns the array of configuration names; callers assign it to string[] without a cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x101b4)]
        [return: MarshalAs(UnmanagedType.Struct)]
        string[] GetConfigurationNames();
        /// <summary>
        /// CustomInfo2 is a parameterised COM property, read as CustomInfo2[configuration, field]
        /// through the indexer of the object this property returns; set is a SpecialName method.
        /// </summary>
        [DispId(0x101c4)]
        CustomInfo2 CustomInfo2 { [DispId(0x101c4), MethodImpl(MethodImplOptions.InternalCall)] get; }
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
        /// Returns name and path pairs; the three flags control traversal, search and read-only info.
        /// </summary>
        [DispId(0x10241), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        string[] GetDependencies2([In] bool Traverseflag, [In] bool Searchflag, [In] bool AddReadOnlyInfo);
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
