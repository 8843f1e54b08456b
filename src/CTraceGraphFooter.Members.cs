public partial class CTraceGraphFooter
{
    // The status texts of the footer's controls, exchanged by DoDataExchange.
    public string m_strStatus = "";
    public string m_strXStatus = "";
    public string m_strYStatus = "";
    public string m_strXYStatus = "";
    public string m_strMarkerLabel = "";
    public string m_strMarkerXStatus = "";
    public string m_strMarkerYStatus = "";
    public string m_strSpliceLossStatus = "";
    public string m_strDistanceStatus = "";
}
