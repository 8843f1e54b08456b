using System.Runtime.InteropServices;

/// <summary>
/// The property page's native image as Module1 reads it: the MFC page, then its own members from +148.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 152)]
public unsafe struct CPreferencesUnits
{
    [FieldOffset(148)]
    public int m_fUnits;
}
