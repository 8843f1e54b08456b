using System.Runtime.InteropServices;

/// <summary>
/// The power meter form view's native image: the MFC form view (document at +116), then its
/// own members from +192, as CTraceView's pages start at +192. m_nCurrentItem is the item
/// that next / previous (StepItem) step through.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 220)]
public unsafe struct CPowerMeterView
{
    [FieldOffset(192)]
    public CString m_sCorrSuppl;

    [FieldOffset(196)]
    public CString m_sCorrSply;

    [FieldOffset(200)]
    public CString m_sATuniqueID;

    [FieldOffset(204)]
    public CString m_sDeviceSN;

    [FieldOffset(208)]
    public CString m_sDeviceCal;

    [FieldOffset(212)]
    public CString m_sDeviceName;

    [FieldOffset(216)]
    public int m_nCurrentItem;
}
