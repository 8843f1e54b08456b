using System.Runtime.InteropServices;

/// <summary>
/// The property page's native image as Module1 reads it: the MFC page, then its own members from +148.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 156)]
public unsafe struct CPreferenceP6PMT
{
    [FieldOffset(148)]
    public int m_nDecimalPlaces;

    [FieldOffset(152)]
    public int m_nShowReferences;
}
