public partial class CTraceListFrame : CMDIChildWnd
{
    public static CRuntimeClass _GetBaseClass()
    {
        return CMDIChildWnd.GetThisClass();
    }

    public override AFX_MSGMAP GetMessageMap()
    {
        return _GetBaseMessageMap();
    }

    public void OnViewHeader()
    {
        // -1 makes ShowHeader toggle the header.
        m_pView.ShowHeader(-1);
    }

    public void OnEventNextActivate()
    {
        // Does nothing without a trace; otherwise activates the graph view first, so the move
        // happens there even if the list view was active.
        if (m_pDoc.HasTrace != 0)
        {
            SetActiveView(m_pView, 1);
            m_pView.OnNextEvent();
        }
    }

    public void OnEventPrevActivate()
    {
        // Same guard and activation for the previous event.
        if (m_pDoc.HasTrace != 0)
        {
            SetActiveView(m_pView, 1);
            m_pView.OnPrevEvent();
        }
    }

    public void OnZoomOut()
    {
        // 0 zooms out and 1 zooms in, the same values the update handlers pass.
        m_pView.Zoom(0);
    }

    public void OnZoomIn()
    {
        m_pView.Zoom(1);
    }

    public void OnViewGrid()
    {
        m_pView.ToggleGrid();
    }

    public void OnViewScale()
    {
        m_pView.ToggleScale();
    }

    public void OnModeSelect()
    {
        // Each mode command passes its own EventMode; the update handlers below pass the same
        // value for their items.
        m_pView.SetEventMode(EventMode.Select);
    }

    public void OnModeEdit()
    {
        m_pView.SetEventMode(EventMode.Edit);
    }

    public void OnModeInsert()
    {
        m_pView.SetEventMode(EventMode.Insert);
    }

    public void OnNextTrace()
    {
        m_pView.NextTrace();
    }

    public void OnPrevTrace()
    {
        m_pView.PreviousTrace();
    }

    public void OnNextEvent()
    {
        m_pView.OnNextEvent();
    }

    public void OnPrevEvent()
    {
        m_pView.OnPrevEvent();
    }

    public void OnLsaLeftStart()
    {
        // Each LSA command passes the LsaPart it names.
        m_pView.SetLsaMode(LsaPart.LeftStart);
    }

    public void OnLsaLeftEnd()
    {
        m_pView.SetLsaMode(LsaPart.LeftEnd);
    }

    public void OnLsaRightStart()
    {
        m_pView.SetLsaMode(LsaPart.RightStart);
    }

    public void OnLsaRightEnd()
    {
        m_pView.SetLsaMode(LsaPart.RightEnd);
    }

    public void OnUpdateNextTrace(CCmdUI pCmdUI)
    {
        // Next and previous trace share one update routine.
        m_pView.OnUpdateTraceNavigation(pCmdUI);
    }

    public void OnUpdatePrevTrace(CCmdUI pCmdUI)
    {
        m_pView.OnUpdateTraceNavigation(pCmdUI);
    }

    public void OnUpdateViewGrid(CCmdUI pCmdUI)
    {
        m_pView.OnUpdateGrid(pCmdUI);
    }

    public void OnUpdateModeSelect(CCmdUI pCmdUI)
    {
        m_pView.OnUpdateEventMode(EventMode.Select, pCmdUI);
    }

    public void OnUpdateModeEdit(CCmdUI pCmdUI)
    {
        m_pView.OnUpdateEventMode(EventMode.Edit, pCmdUI);
    }

    public void OnUpdateModeInsert(CCmdUI pCmdUI)
    {
        m_pView.OnUpdateEventMode(EventMode.Insert, pCmdUI);
    }

    public void OnUpdateZoomOut(CCmdUI pCmdUI)
    {
        // Passes the same 0 and 1 as the zoom commands.
        m_pView.UpdateZoom(0, pCmdUI);
    }

    public void OnUpdateZoomIn(CCmdUI pCmdUI)
    {
        m_pView.UpdateZoom(1, pCmdUI);
    }

    public void OnUpdateLsaLeftStart(CCmdUI pCmdUI)
    {
        m_pView.OnUpdateLsaMode(LsaPart.LeftStart, pCmdUI);
    }

    public void OnUpdateLsaLeftEnd(CCmdUI pCmdUI)
    {
        m_pView.OnUpdateLsaMode(LsaPart.LeftEnd, pCmdUI);
    }

    public void OnUpdateLsaRightStart(CCmdUI pCmdUI)
    {
        m_pView.OnUpdateLsaMode(LsaPart.RightStart, pCmdUI);
    }

    public void OnUpdateLsaRightEnd(CCmdUI pCmdUI)
    {
        m_pView.OnUpdateLsaMode(LsaPart.RightEnd, pCmdUI);
    }

    public void OnViewList()
    {
        // The list view is made active before its list is activated.
        SetActiveView(m_pListView, 1);
        m_pListView.ActivateList();
    }

    public void OnFileStore()
    {
        // Both store commands call StoreTraces, differing only in the flag: 1 here, 0 for the code
        // command.
        m_pDoc.StoreTraces(1);
    }

    public void OnFileStoreCode()
    {
        m_pDoc.StoreTraces(0);
    }

    public void OnViewThumb()
    {
        // -1 toggles the thumbnail.
        m_pView.ShowThumb(-1);
    }

    public override int PreCreateWindow(CREATESTRUCT cs)
    {
        // WS_MAXIMIZE is added before the base call, so the child frame is created maximized.
        cs.style |= WS_MAXIMIZE;

        int createFlag = base.PreCreateWindow(cs);

        return createFlag;
    }

    public void OnViewRefresh()
    {
        // Refresh works on the document, not the view.
        m_pDoc.RefreshTraces();
    }

    public void OnZoomReset()
    {
        m_pView.ResetZoom();
    }

    public void OnUpdateZoomReset(CCmdUI pCmdUI)
    {
        // Reset zoom has its own update routine in the view.
        m_pView.OnUpdateResetZoom(pCmdUI);
    }

    public void OnViewEvents()
    {
        m_pView.OnViewEvents();
    }

    public void OnViewMarkers()
    {
        m_pView.OnViewMarkers();
    }

    public void OnUpdateEditCut(CCmdUI pCmdUI)
    {
        // Cut and copy are enabled by the same handler as list insert.
        OnUpdateListInsert(pCmdUI);
    }

    public void OnUpdateEditCopy(CCmdUI pCmdUI)
    {
        OnUpdateListInsert(pCmdUI);
    }
}
