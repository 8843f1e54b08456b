using System.Runtime.InteropServices;

/// <summary>
/// The property page's native image as Module1 reads it: the MFC page, then its own members from +148.
/// The spin controls sit 116 bytes apart, as the controls of CAnalysisPage do.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 1132)]
public unsafe struct CPreferencesAnalysis
{
    [FieldOffset(148)]
    public CSpinButtonCtrl m_wndSpinDECIMALS;

    [FieldOffset(264)]
    public CSpinButtonCtrl m_wndSpinSATUREEL;

    [FieldOffset(380)]
    public CSpinButtonCtrl m_wndSpinSATURBEL;

    [FieldOffset(496)]
    public CSpinButtonCtrl m_wndSpinACQ;

    [FieldOffset(612)]
    public CSpinButtonCtrl m_wndSpinSELECT;

    [FieldOffset(728)]
    public CSpinButtonCtrl m_wndSpinMEASDIST;

    [FieldOffset(844)]
    public CSpinButtonCtrl m_wndSpinSMPEXT;

    [FieldOffset(960)]
    public CSpinButtonCtrl m_wndSpinSMPRING;

    [FieldOffset(1076)]
    public int m_nAnalysisMethod;

    [FieldOffset(1080)]
    public int m_nEELThreshold;

    [FieldOffset(1084)]
    public int m_bSplitFiber;

    [FieldOffset(1088)]
    public int m_bSorOutput;

    [FieldOffset(1092)]
    public int m_nCopySuppliedSORFilesToProjectFolder;

    [FieldOffset(1096)]
    public int m_nEELforORL;

    [FieldOffset(1104)]
    public double m_dAttProgThr;

    [FieldOffset(1112)]
    public int m_nRefMaxCorrectn;

    [FieldOffset(1116)]
    public int m_nOutLevel;

    [FieldOffset(1120)]
    public short m_nSelect;

    [FieldOffset(1122)]
    public short m_nMeasDist;

    [FieldOffset(1124)]
    public short m_nSmpExt;

    [FieldOffset(1126)]
    public short m_nSmpRing;

    [FieldOffset(1128)]
    public int m_ReflMode;
}
