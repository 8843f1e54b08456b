using System.Runtime.InteropServices;

/// <summary>
/// The print dialog's native image: the MFC dialog, then its own members from +148. Module1
/// takes the addresses of these fields, so the type is a struct (its methods are in
/// CPrintWhatDlg.FileOperationsMessageMap.cs).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 232)]
public unsafe partial struct CPrintWhatDlg
{
    [FieldOffset(148)]
    public int m_nPrintFormat;

    [FieldOffset(152)]
    public int m_nbShowLossRef;

    [FieldOffset(160)]
    public double m_dPlotStart;

    [FieldOffset(168)]
    public double m_dPlotEnd;

    [FieldOffset(176)]
    public double m_dTopMarginOffset;

    [FieldOffset(184)]
    public double m_dLeftMarginOffset;

    [FieldOffset(192)]
    public CString m_sPrintSuppl;

    [FieldOffset(196)]
    public CString m_sPrintUser;

    [FieldOffset(200)]
    public CString m_sCreationDate;

    [FieldOffset(204)]
    public CString m_sModificationDate;

    [FieldOffset(208)]
    public fixed int m_nPnl[5];
}
