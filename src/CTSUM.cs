using System.Runtime.InteropServices;

/// <summary>
/// A report of the CReportBase family: the CReportBase image (80 bytes), then its own members. It reads none.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 80)]
public unsafe struct CTSUM
{
}
