namespace stdole
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Dispatch-only interface; Handle is the default member.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch), DefaultMember("Handle"), Guid("7BF80981-BF32-101A-8BBB-00AA00300CAB"), ComImport]
    public interface IPictureDisp
    {
        /// <summary>
        /// Only Handle here; stdole's also has Width, Height, Type.
        /// </summary>
        [DispId(0)]
        int Handle { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}
