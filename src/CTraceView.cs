using System.Runtime.InteropServices;

/// <summary>
/// The trace form view's native image as Module1 reads it: page slots at +192 and +196 (the
/// analysis page), further pages from +200, the extra page count at +284, the active page at
/// +304 and its index at +308.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 312)]
public unsafe struct CTraceView
{
}
