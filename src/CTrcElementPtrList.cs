using System.Runtime.InteropServices;

/// <summary>
/// A list of trace elements (Destruct, AddTail): a CTrcElementPtrListBase, that is a CObList image in its 32-bit layout (head at
/// 4, tail at 8, count at 12).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 28)]
public unsafe struct CTrcElementPtrList
{
}
