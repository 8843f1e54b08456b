using System.Runtime.InteropServices;

/// <summary>
/// One page start of a report: five ints (trace index and four variables), written by hvt
/// and read back by hvu.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 20)]
public unsafe struct SReportPageStart
{
}
