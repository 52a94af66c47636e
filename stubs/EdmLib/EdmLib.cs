// Stand-in for the SOLIDWORKS PDM interop library (EdmLib): the declarations the project calls.
namespace EdmLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM interop type: the Guid must match the vault's type library, and only the
    /// members declared here are callable.
    /// </summary>
    [ComImport, Guid("1CEB77B8-9FDA-45D3-A85A-8E8C0ECA357D")]
    public interface IEdmReference5
    {
        [DispId(7)]
        string Name
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
            get;
        }

        [DispId(8)]
        IEdmFile5 File
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
            get;
        }

        [DispId(14)]
        string LockPath
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IEdmPos5 GetFirstChildPosition([MarshalAs(UnmanagedType.BStr), In, Out] ref string pbsProjectName, [In] bool bIsTopParent, [In] bool bPermitReadLocal, [In] int lVersion = 0);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x10)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IEdmReference5 GetNextChild([In, MarshalAs(UnmanagedType.Interface)] IEdmPos5 poPos);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x11)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IEdmPos5 GetFirstParentPosition([In] int lVersionOrZero, [In] bool bGetAllParentVersions);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x12)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IEdmReference5 GetNextParent([In, MarshalAs(UnmanagedType.Interface)] IEdmPos5 poPos);
    }

    [ComImport, Guid("2A63A9B1-DA96-4E66-B50F-6A279EF9878C")]
    public interface IEdmState5 : IEdmObject5
    {
        [DispId(4)]
        string Name
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
            get;
        }
    }

    [ComImport, Guid("9F0EDBAF-8E2E-498A-8C7C-D335F275EDEE")]
    public interface IEdmUser5 : IEdmObject5
    {
        [DispId(4)]
        string Name
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
            get;
        }
    }

    /// <summary>
    /// Only IsLoggedIn is declared; the PDM library's IEdmVault5 has many more members.
    /// </summary>
    [ComImport, Guid("11AD8C69-12EA-4C9D-B20B-8C6D43B735AC")]
    public interface IEdmVault5
    {
        [DispId(3)]
        bool IsLoggedIn
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
            get;
        }
    }

    [ComImport, Guid("9658BBDE-11F6-46B8-9A0B-06786D63B5C3")]
    public interface IEdmVault8 : IEdmVault7
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void Login([In, MarshalAs(UnmanagedType.BStr)] string bsUserName, [In, MarshalAs(UnmanagedType.BStr)] string bsPasswd, [In, MarshalAs(UnmanagedType.BStr)] string bsVaultName);
        [DispId(7)]
        IEdmFolder5 RootFolder
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
            get;
        }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1e)]
        void GetVaultViews([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] out EdmViewInfo[] ppoRetViews, [In] bool bOnlyLoggedIn);
    }

    // Declared from the callers only; plain interfaces, as the stand-in vault (Vault.cs) implements them.
    public interface IEdmObject5
    {
    }

    public interface IEdmPos5
    {
    }

    public interface IEdmVault7 : IEdmVault5
    {
    }

    public struct EdmViewInfo
    {
        public string mbsVaultName;
    }

    /// <summary>
    /// Only EdmLock_Simple is declared; the library's EdmLockFlag has further flags.
    /// </summary>
    public enum EdmLockFlag
    {
        EdmLock_Simple = 0
    }

    /// <summary>
    /// Declares only the members the callers use, with ID and Name placed on this interface. In the
    /// library they come from IEdmObject5, and IEdmFolder5 has many more members.
    /// </summary>
    public interface IEdmFolder5 : IEdmObject5
    {
        int ID { get; }
        string Name { get; }
        string LocalPath { get; }
        IEdmPos5 GetFirstSubFolderPosition();
        IEdmFolder5 GetNextSubFolder(IEdmPos5 poPos);
        IEdmPos5 GetFirstFilePosition();
        IEdmFile5 GetNextFile(IEdmPos5 poPos);
    }

    public interface IEdmFile5 : IEdmObject5
    {
        int ID { get; }
        string Name { get; }
        bool IsLocked { get; }
        string LockedOnComputer { get; }
        IEdmUser5 LockedByUser { get; }
        string LockPath { get; }
        void LockFile(int lParentFolderID, int hParentWnd, int lEdmLockFlags);
        void UnlockFile(int hParentWnd, string bsComment, int lEdmUnlockFlags, object poIEdmRefCallback);
        IEdmReference5 GetReferenceTree(int lParentFolderID, int lVersion);
    }
}
