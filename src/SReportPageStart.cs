using System.Runtime.InteropServices;

/// <summary>
/// One page start of a report: five ints (trace index and four variables), written by AddPageStart
/// and read back by GetPageStart.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 20)]
public unsafe struct SReportPageStart
{
}
