using System.Runtime.InteropServices;

/// <summary>
/// The exception page of the bidirectional auto dialog: the checks and limits 168…396 that DoDataExchange
/// exchanges, and the exception set that SetExceptionSet chooses.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 404)]
public unsafe struct CAuto1BiExceptPage
{
    /// <summary>The exception set 0…3 chosen last (SetExceptionSet).</summary>
    [FieldOffset(400)]
    public int m_nExceptionSet;
}
