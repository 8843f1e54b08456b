using System.Runtime.InteropServices;

/// <summary>
/// The typed pointer list of SReportPageStart* (CTypedPtrList) over the 32-bit CPtrList image (28 bytes): vtable, head, tail, count, free list, blocks, block size.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 28)]
public unsafe struct CPageStartPtrList
{
}
