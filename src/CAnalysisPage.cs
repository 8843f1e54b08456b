using System.Runtime.InteropServices;

/// <summary>
/// The analysis page's image: a property page with six controls 116 bytes apart from 188 (the event
/// list box, control 1109, at 768), the view slot at 164 that RefreshAndSelect reads the document through, the
/// event held at 156 while Refresh runs, the item height at 172 that OnMeasureItem measures with, and the CString
/// slots 912…952 that DoDataExchange exchanges.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 956)]
public unsafe struct CAnalysisPage
{
    /// <summary>The event list (control 1109): HasSelection, SelectEvent.</summary>
    [FieldOffset(768)]
    public CListBox m_listEvents;
}
