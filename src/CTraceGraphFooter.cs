public partial class CTraceGraphFooter : CDialogBar
{
    /// <summary>
    /// Binds each status string to the control with the given numeric ID; pDX decides whether
    /// controls are loaded from fields or fields from controls.
    /// </summary>
    protected override void DoDataExchange(CDataExchange pDX)
    {
        // The base exchange runs before the footer's own fields.
        base.DoDataExchange(pDX);

        //{{AFX_DATA_MAP(CTraceGraphFooter)
        Module1.DDX_Text(pDX, 1214, ref m_strStatus);
        Module1.DDX_Text(pDX, 1217, ref m_strXStatus);
        Module1.DDX_Text(pDX, 1216, ref m_strYStatus);
        Module1.DDX_Text(pDX, 1050, ref m_strXYStatus);
        Module1.DDX_Text(pDX, 1211, ref m_strMarkerLabel);
        Module1.DDX_Text(pDX, 1212, ref m_strMarkerXStatus);
        Module1.DDX_Text(pDX, 1215, ref m_strMarkerYStatus);
        Module1.DDX_Text(pDX, 1047, ref m_strSpliceLossStatus);
        Module1.DDX_Text(pDX, 1240, ref m_strDistanceStatus);
        //}}AFX_DATA_MAP
    }

    public override AFX_MSGMAP GetMessageMap()
    {
        return _GetBaseMessageMap();
    }
}
