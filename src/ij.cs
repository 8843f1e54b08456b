using System.Runtime.InteropServices;

/// <summary>
/// A gcroot of FileInfo: the first int holds the GCHandle (hwn, iaf); 8 bytes, so the slot
/// can be widened to the handle's size.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 8)]
public unsafe struct ij
{
}
