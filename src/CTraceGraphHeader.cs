public partial class CTraceGraphHeader : CDialogBar
{
    public override AFX_MSGMAP GetMessageMap()
    {
        return _GetBaseMessageMap();
    }

    public void OnNextevent()
    {
        m_pGraph.NextEvent(-1);
    }

    public void OnPrevevent()
    {
        m_pGraph.PreviousEvent(-1);
    }

    public void SetDate(string date)
    {
        SetDlgItemText(1208, date);
    }

    /// <summary>
    /// Moves the overlay combo selection by nOffset, wrapping to the other end: from 6, +1 gives 0;
    /// from 0, -1 gives 6. Any result of 7 or more becomes 0 and any negative becomes 6, so no
    /// selection (-1) plus 1 gives 0.
    /// </summary>
    public void IncrementOverlay(
        int nOffset)
    {
        CComboBox pCombo = (CComboBox)GetDlgItem(1206);
        int nCurSel = pCombo.GetCurSel();
        nCurSel = nCurSel + nOffset;
        const int nNumBinsPortOverlay = 7;

        if (nCurSel >= nNumBinsPortOverlay)
        {
            nCurSel = 0;
        }
        else if (nCurSel < 0)
        {
            nCurSel = nNumBinsPortOverlay - 1;
        }

        pCombo.SetCurSel(nCurSel);
        // Called directly because setting the selection in code sends no change notification.
        OnCbnSelchangeHeaderCellsite();
    }

    public void RefreshOverlay()
    {
        m_pGraph.UpdateOverlay();
    }

    public HBRUSH OnCtlColor(CDC pDC, CWnd pWnd, uint nCtlColor)
    {
        HBRUSH hbr = base.OnCtlColor(pDC, pWnd, nCtlColor);

        return hbr;
    }

    public void SetOverlayColor(uint colorOverlay)
    {
        // Repaints only when the color changes.
        if (m_colorOverlay != colorOverlay)
        {
            m_colorOverlay = colorOverlay;
            Invalidate();
        }
    }
}
