using System.Runtime.InteropServices;

/// <summary>
/// The trace's MDI child frame: Module1.4's CloseIfMarked reads its list element slot at +280
/// (read there as a pointer, so the size covers 8 bytes).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 288)]
public unsafe struct CTraceFrame
{
}
