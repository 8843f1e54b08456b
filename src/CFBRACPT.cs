using System.Runtime.InteropServices;

/// <summary>
/// A report of the CReportBase family: the CReportBase image (80 bytes), then its own members.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 88)]
public unsafe struct CFBRACPT
{
    [FieldOffset(80)]
    public int m_nTraceIndex;

    [FieldOffset(84)]
    public int m_nThumbTraceIndex;
}
