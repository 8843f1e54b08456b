using System.Runtime.InteropServices;

/// <summary>
/// The power meter's MDI child frame: the MFC frame only (CTraceFrame's own slot starts at +280).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 280)]
public unsafe struct CPowerMeterFrame
{
}
