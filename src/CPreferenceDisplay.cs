using System.Runtime.InteropServices;

/// <summary>
/// The property page's native image as Module1 reads it: the MFC page, then its own members from +148.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 280)]
public unsafe struct CPreferenceDisplay
{
    [FieldOffset(148)]
    public CSpinButtonCtrl m_ctrlPointSpin;

    [FieldOffset(264)]
    public short m_nGraphPoints;

    [FieldOffset(268)]
    public ReflMode m_ReflMode;

    [FieldOffset(272)]
    public ReflType m_RelReflType;

    [FieldOffset(276)]
    public ReflType m_AbsReflType;
}
