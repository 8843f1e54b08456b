using System.Runtime.InteropServices;

/// <summary>
/// The exception dialog: the checks and limits 148…372 that DoDataExchange exchanges, and the exception set
/// that SetExceptionSet chooses.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 380)]
public unsafe struct CExceptionDlg
{
    /// <summary>The exception set 0…3 chosen last (SetExceptionSet).</summary>
    [FieldOffset(376)]
    public int m_nExceptionSet;
}
