using System.Runtime.InteropServices;

/// <summary>
/// The property page's native image as Module1 reads it: the MFC page, then its own members from +148.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 168)]
public unsafe struct CPreferencesTimeDate
{
    [FieldOffset(148)]
    public int m_wTimeFormat;

    [FieldOffset(152)]
    public int m_wDateFormat;

    [FieldOffset(156)]
    public int m_wFileDateTime;

    [FieldOffset(160)]
    public int m_nDateTimeFormat;

    [FieldOffset(164)]
    public int m_nDateFormat;
}
