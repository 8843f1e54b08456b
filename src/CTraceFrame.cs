using System.Runtime.InteropServices;

/// <summary>
/// The trace's MDI child frame: Module1's CloseIfMarked reads its list element slot at +280.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 284)]
public unsafe struct CTraceFrame
{
}
