/*
 * Declares the Excel Interior dispatch interface with only its Color property, matched to other
 * declarations by GUID through TypeIdentifier and called late-bound through IDispatch.
 */
namespace Microsoft.Office.Interop.Excel
{

    /// <summary>
    /// This declaration names ComInterfaceType.InterfaceIsIDispatch directly where Font casts the
    /// number 2; both select IDispatch.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("00020870-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeIdentifierAttribute]

    public interface Interior
    {
        /// <summary>
        /// Dispatch ID 99 identifies Color to Invoke; getter and setter repeat it so each accessor
        /// reaches the same member, and the value passes as a VARIANT boxed in object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(99)]
        object Color
        {
            [System.Runtime.InteropServices.DispIdAttribute(99)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;

            [System.Runtime.InteropServices.DispIdAttribute(99)]
            [param: System.Runtime.InteropServices.In]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
    }
}
