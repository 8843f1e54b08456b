/// <summary>
/// The templates of the graph view's header and footer dialog bars in their plainest form: each
/// control's id and window class in template order, no text. The header holds the overlay combo
/// box (1206) with its seven bins and the date (1208); the footer the nine status controls of its
/// DDX map. The panes of the view (graph, thumbnail) are created beside them as child windows.
/// </summary>
public static class BarTemplates
{
    public static readonly (int nID, string lpszClass)[] Header =
    {
        (1206, "COMBOBOX"),
        (1208, "STATIC"),
    };

    /// <summary>The overlay combo box's bins (IncrementOverlay wraps within them); their items carry no text.</summary>
    public const int OverlayBins = 7;

    public static readonly (int nID, string lpszClass)[] Footer =
    {
        (1214, "STATIC"),
        (1217, "STATIC"),
        (1216, "STATIC"),
        (1050, "STATIC"),
        (1211, "STATIC"),
        (1212, "STATIC"),
        (1215, "STATIC"),
        (1047, "STATIC"),
        (1240, "STATIC"),
    };

    /// <summary>Creates the header bar under the view, with the overlay bins in its combo box.</summary>
    public static void CreateHeader(CTraceGraphHeader bar, CWnd pParent)
    {
        bar.Create(pParent, 0, 0, 0, Header);
        Win32Window combo = Win32.Get(Win32.FindChild(bar.m_hWnd, 1206));
        for (int i = 0; i < OverlayBins; i++)
        {
            combo.Items.Add(new Win32ListItem());
        }
    }

    public static void CreateFooter(CTraceGraphFooter bar, CWnd pParent)
    {
        bar.Create(pParent, 0, 0, 0, Footer);
    }

    /// <summary>Creates a pane (the graph or its thumbnail) as a visible child window of the view.</summary>
    public static void CreatePane(CWnd pane, CWnd pParent)
    {
        pane.Create(null, "", WS_CHILD | WS_VISIBLE, new tagRECT(), pParent, 0);
    }
}
