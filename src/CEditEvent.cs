using System.Runtime.InteropServices;

/// <summary>
/// The event editor: the event type combo at 148, the type at 392 (gju), the four controls shown by
/// type at 400…412 (gjr) and the values at 420 and 440 (gjz, gka).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 444)]
public unsafe struct CEditEvent
{
    /// <summary>The event type combo: its item data is the type (gju).</summary>
    [FieldOffset(148)]
    public CComboBox m_comboType;
}
