using System.Runtime.InteropServices;

/// <summary>
/// A report of the CReportBase family: the CReportBase image (80 bytes), then its own members.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 88)]
public unsafe struct CPMRPT
{
    [FieldOffset(80)]
    public CPowerMeterDoc* m_pPMDoc;
}
