/*
 * Declares the Excel Font COM dispatch interface with only its Name and Size properties, so code
 * can read and set those two through late-bound IDispatch calls. ComImport with TypeIdentifier and
 * the Guid lets the runtime treat this declaration as type-equivalent to any other interface
 * carrying the same GUID. Each property value travels as a VARIANT, which is why both are typed
 * object.
 */
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// InterfaceType value 2 is ComInterfaceType.InterfaceIsIDispatch, so calls go through
    /// IDispatch.Invoke using the DispIds below rather than through a vtable.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeIdentifier()]
    [System.Runtime.InteropServices.Guid("0002084D-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.InterfaceType(((short)(2)))]
    public interface Font
    {
        #region "properties"

        /// <summary>
        /// Dispatch ID 0x6e identifies Name to Invoke; members are matched by this ID, not by the
        /// C# name, and the getter repeats it so the accessor dispatches to the same member.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x6e)]
        object Name { [System.Runtime.InteropServices.DispIdAttribute(0x6e)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;

        // The setter takes its value in-only and marshals it as a VARIANT; PreserveSig with
        // InternalCall leaves the body to the runtime's COM call stub.
        [System.Runtime.InteropServices.DispIdAttribute(0x6e)]
        [param: System.Runtime.InteropServices.In]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }


        /// <summary>
        /// Size uses dispatch ID 0x68 and, like Name, boxes its value in object to pass it as a
        /// VARIANT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x68)]
        object Size { [System.Runtime.InteropServices.DispIdAttribute(0x68)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;

        [System.Runtime.InteropServices.DispIdAttribute(0x68)]
        [param: System.Runtime.InteropServices.In]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }


        #endregion
    }
}
