public partial class CTraceGraphView : CScrollView
{
    /// <summary>
    /// Names CScrollView as the base for runtime class checks.
    /// </summary>
    public static CRuntimeClass _GetBaseClass()
    {
        return CScrollView.GetThisClass();
    }

    public void ReleaseTraceBitmaps()
    {
        // Frees each of the twelve trace and mask bitmaps that exists, then zeroes every slot and
        // size, so a second call frees nothing.
        for (int i = 0; i < 12; i++)
        {
            if (m_apTraceBitmap[i] != null)
            {
                Module1.DeleteTraceBitmap(m_apTraceBitmap[i]);
            }
            if (m_apMaskBitmap[i] != null)
            {
                Module1.DeleteTraceBitmap(m_apMaskBitmap[i]);
            }
            // Slots are reset even if already null, leaving all four arrays zeroed.
            m_apTraceBitmap[i] = null;
            m_apMaskBitmap[i] = null;
            m_anBitmapWidth[i] = 0;
            m_anBitmapHeight[i] = 0;
        }
    }

    public void OnSize(uint nType, int cx, int cy)
    {
        // Default processing runs first so RecalcLayout sees the new size.
        Module1.DefaultOnSize(this, nType, cx, cy);
        RecalcLayout();
    }

    public override void OnInitialUpdate()
    {
        // Maximizes the parent frame before the base initial update.
        CFrameWnd pFrame = GetParentFrame();

        pFrame.ShowWindow(SW_SHOWMAXIMIZED);

        base.OnInitialUpdate();
    }

    public void OnHScroll(uint nSBCode, uint nPos, CScrollBar pScrollBar)
    {
        // Scroll bar messages reach the view, but the graph does the scrolling.
        m_pGraph.OnHScroll(nSBCode, nPos, pScrollBar);
    }

    public void OnVScroll(uint nSBCode, uint nPos, CScrollBar pScrollBar)
    {
        m_pGraph.OnVScroll(nSBCode, nPos, pScrollBar);
    }

    /// <summary>
    /// Empty: key presses reaching the view get no default processing.
    /// </summary>
    public void OnKeyDown(uint nChar, uint nRepCnt, uint nFlags)
    {
    }

    public void Zoom(int bB)
    {
        m_pGraph.Zoom(bB);
    }

    public void ToggleGrid()
    {
        m_pGraph.SetGrid(-1);
    }

    public void SetEventMode(EventMode mode)
    {
        m_pGraph.SetEventMode(mode);
    }

    public void NextTrace()
    {
        m_pGraph.SelectNextTrace();
    }

    public void PreviousTrace()
    {
        m_pGraph.SelectPreviousTrace();
    }

    public void GotoEvent(int bPrevious, int bLimit)
    {
        m_pGraph.GotoEvent(bPrevious, bLimit);
    }

    public void UpdateZoom(int bB, CCmdUI pCmdUI)
    {
        // bB is 0 for zoom out and 1 for zoom in, matching the frame's callers.
        m_pGraph.OnUpdateZoom(bB, pCmdUI);
    }

    public void ResetZoom()
    {
        m_pGraph.ResetZoom();
    }

    public int HasSpliceEvents()
    {
        // Returns 1 if any event code is 'S', else 0; an empty code string gives 0.
        return m_pGraph.m_strEventCodes.IndexOf('S', 0) >= 0 ? 1 : 0;
    }

    public int HasEndEvents()
    {
        // Same test for '>'.
        return m_pGraph.m_strEventCodes.IndexOf('>', 0) >= 0 ? 1 : 0;
    }

    public void SetMarkerMode(int nState)
    {
        m_pGraph.SetMarkerMode(nState);
    }

    public void OnUpdateMarkerMode(CCmdUI pCmdUI)
    {
        m_pGraph.OnUpdateMarkerMode(pCmdUI);
    }

    public void OnUpdateMarkerClear(CCmdUI pCmdUI)
    {
        m_pGraph.OnUpdateMarkerClear(pCmdUI);
    }

    public void OnMarkerClear()
    {
        m_pGraph.ClearMarkers();
    }

    public void OnMarkerAutolocate()
    {
        m_pGraph.AutoLocateMarkers();
    }

    /// <summary>
    /// -1 flips the flag, 0 to 1 and any nonzero to 0; other values are stored as given. The layout
    /// is recomputed in both cases.
    /// </summary>
    public void ShowHeader(int nShow)
    {
        if (nShow == -1)
        {
            m_bShowHeader = m_bShowHeader == 0 ? 1 : 0;
        }
        else
        {
            m_bShowHeader = nShow;
        }
        RecalcLayout();
    }

    /// <summary>
    /// Same toggle rule as ShowHeader, for the thumbnail.
    /// </summary>
    public void ShowThumb(int nShow)
    {
        if (nShow == -1)
        {
            m_bShowThumb = m_bShowThumb == 0 ? 1 : 0;
        }
        else
        {
            m_bShowThumb = nShow;
        }
        RecalcLayout();
    }

    public void StoreMarkers()
    {
        // The graph's own marker list is passed back into it.
        m_pGraph.StoreMarkers(m_pGraph.m_markerList);
    }

    public void RestoreMarkers()
    {
        m_pGraph.RestoreMarkers(m_pGraph.m_markerList);
    }

    public void SetLsaState(int nState)
    {
        m_pGraph.SetLsaState(nState);
    }

    public override void OnActivateView(int bActivate, CView pActivateView, CView pDeactiveView)
    {
        base.OnActivateView(bActivate, pActivateView, pDeactiveView);
        // Focus moves to the graph only on activation, not deactivation.
        if (bActivate != 0)
        {
            m_pGraph.SetFocus();
        }
    }

    public void OnLButtonDown(uint nFlags, CPoint point)
    {
        // The click is not passed on; it only gives the graph keyboard focus.
        m_pGraph.SetFocus();
    }

    public void OnNextEvent()
    {
        m_pGraph.NextEvent(-1);
    }

    public void OnPrevEvent()
    {
        m_pGraph.PreviousEvent(-1);
    }

    public void IncrementOverlay(int nOffset)
    {
        // The header does the wrapping of the overlay selection.
        m_pHeader.IncrementOverlay(nOffset);
    }

    public void OnFilePrintpreview()
    {
        // Runs the inherited print-preview command.
        OnFilePrintPreview();
    }

    public void SetEventList(CTrcElementList pList)
    {
        // Only stores the reference; nothing is redrawn.
        m_pEventList = pList;
    }

    public void OnViewEvents()
    {
        m_pGraph.ShowEvents();
    }

    public void OnViewMarkers()
    {
        m_pGraph.ShowMarkers();
    }

    public void OnToggleLabels()
    {
        m_pGraph.SetLabels(-1);
    }

    public void OnUpdateLabels(CCmdUI pCmdUI)
    {
        m_pGraph.OnUpdateLabels(pCmdUI);
    }

    public void OnToggleCursor()
    {
        m_pGraph.SetCursorLine(-1);
    }

    public void OnUpdateCursor(CCmdUI pCmdUI)
    {
        m_pGraph.OnUpdateCursorLine(pCmdUI);
    }

    public void OnToggleOverlay()
    {
        m_pGraph.SetOverlay(-1);
    }

    public void OnUpdateOverlay(CCmdUI pCmdUI)
    {
        m_pGraph.OnUpdateOverlay(pCmdUI);
    }

    public void OnUpdateNextEvent(CCmdUI pCmdUI)
    {
        // Next and previous event share one update routine.
        m_pGraph.OnUpdateEventNavigation(pCmdUI);
    }

    public void OnUpdatePrevEvent(CCmdUI pCmdUI)
    {
        m_pGraph.OnUpdateEventNavigation(pCmdUI);
    }

    public void OnEventsRecalc()
    {
        m_pGraph.RecalculateEvents();
    }

    public void OnRButtonDown(uint nFlags, CPoint point)
    {
        // Only the base handler runs.
        base.OnRButtonDown(nFlags, point);
    }

    public void OnOverlayRefresh()
    {
        m_pGraph.UpdateOverlay();
    }

    public void OnOverlayClear()
    {
        m_pGraph.ClearOverlay();
    }

    public void OnUpdateOverlayClear(CCmdUI pCmdUI)
    {
        m_pGraph.OnUpdateClearOverlay(pCmdUI);
    }

    public void OnEditReconstructtrace()
    {
        m_pGraph.ReloadTraceData(0);
    }

    public int IsHeaderVisible()
    {
        // The flag set by ShowHeader, 0 or the value passed.
        return m_bShowHeader;
    }

    public int IsThumbVisible()
    {
        // Reports the thumbnail flag from ShowThumb.
        return m_bShowThumb;
    }
}
