using System.Runtime.InteropServices;

/// <summary>
/// The event editor: the event type combo at 148, the type at 392 (OnSelchangeType), the four controls shown by
/// type at 400…412 (ShowTypeControls) and the values at 420 and 440 (gjz, gka). The event's values, the trace
/// document, the analysis page that opened it and the event edited (0 for a new one) from 264 are
/// the program's own: the first commit does not place them.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 444)]
public unsafe struct CEditEvent
{
    /// <summary>The event type combo: its item data is the type (OnSelchangeType).</summary>
    [FieldOffset(148)]
    public CComboBox m_comboType;

    [FieldOffset(264)]
    public double m_dStart;

    [FieldOffset(272)]
    public double m_dEnd;

    [FieldOffset(280)]
    public double m_dLoss;

    [FieldOffset(288)]
    public double m_dReflectance;

    [FieldOffset(296)]
    public int m_pDoc;

    [FieldOffset(300)]
    public int m_pPage;

    [FieldOffset(304)]
    public int m_nEvent;
}
