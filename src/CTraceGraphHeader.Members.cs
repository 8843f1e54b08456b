public partial class CTraceGraphHeader
{
    /// <summary>The graph that the header's overlay and event buttons act on.</summary>
    public CTraceGraph m_pGraph;

    /// <summary>The overlay colour the header shows (SetOverlayColor).</summary>
    public uint m_colorOverlay;

    /// <summary>The overlay bin chosen in combo 1206, 0…6; -1 before a choice.</summary>
    public int m_nOverlayBin = -1;

    /// <summary>A new bin in the overlay combo box: the choice is kept and the graph's overlay redone.</summary>
    public void OnCbnSelchangeHeaderCellsite()
    {
        m_nOverlayBin = ((CComboBox)GetDlgItem(1206)).GetCurSel();
        RefreshOverlay();
    }
}
