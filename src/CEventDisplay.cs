using System.Runtime.InteropServices;

/// <summary>
/// An event of a trace display, held by pointer in the display's event list (+128). SetInUse marks it
/// in use through the int at +4.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 16)]
public unsafe struct CEventDisplay
{
    [FieldOffset(4)]
    public int m_bInUse;
}
