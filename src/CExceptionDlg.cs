using System.Runtime.InteropServices;

/// <summary>
/// The exception dialog: the checks and limits 148…372 that gls exchanges, and the exception set
/// that gma chooses.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 380)]
public unsafe struct CExceptionDlg
{
    /// <summary>The exception set 0…3 chosen last (gma).</summary>
    [FieldOffset(376)]
    public int m_nExceptionSet;
}
