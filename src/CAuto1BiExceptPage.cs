using System.Runtime.InteropServices;

/// <summary>
/// The exception page of the bidirectional auto dialog: the checks and limits 168…396 that gcj
/// exchanges, and the exception set that gcs chooses.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 404)]
public unsafe struct CAuto1BiExceptPage
{
    /// <summary>The exception set 0…3 chosen last (gcs).</summary>
    [FieldOffset(400)]
    public int m_nExceptionSet;
}
