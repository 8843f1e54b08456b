using System.Runtime.InteropServices;

/// <summary>
/// The batch trace processing dialog: the values 148…288 that DoDataExchange exchanges, the type at 300 (SetType)
/// and, from 304, the table of ints that GetSelectedValue reads at the index of combo 1210 (at 224). The table's
/// length is not in the first commit: the image holds 16 entries.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 368)]
public unsafe struct CDialogBatchTraceProc
{
}
