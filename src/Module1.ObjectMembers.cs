internal partial class Module1
{
    internal static CTraceDisplay GetTraceDisplay(CTraceDisplayArray array, int nIndex)
    {
        // Casts the element at nIndex to CTraceDisplay; an out-of-range index throws in ElementAt.
        return (CTraceDisplay)GetAt(array, nIndex);
    }

    internal static CObject ElementAt(CObArray array, int nIndex)
    {
        // Valid indexes run 0 to m_nSize-1: with m_nSize 3, index 3 throws even if m_pData holds
        // more slots.
        if (nIndex < 0 || nIndex >= array.m_nSize)
        {
            AfxThrowInvalidArgException();
        }
        return array.m_pData[nIndex];
    }

    internal static CObject GetAt(CObArray array, int nIndex)
    {
        return ElementAt(array, nIndex);
    }

    internal static void DefaultOnKeyDown(CWnd wnd, uint nChar, uint nRepCnt, uint nFlags)
    {
        // Calls Default, which processes the window's current message; the arguments are not used.
        wnd.Default();
    }

    internal static void DefaultOnKeyUp(CWnd wnd, uint nChar, uint nRepCnt, uint nFlags)
    {
        wnd.Default();
    }

    internal static int GetScrollInfo(CScrollBar scrollBar, ref tagSCROLLINFO lpScrollInfo, uint nMask)
    {
        // SB_CTL means the scroll bar control itself, not a window's built-in bar.
        return scrollBar.GetScrollInfo(SB_CTL, ref lpScrollInfo, nMask);
    }

    internal static void SetPos(CSliderCtrl slider, int nPos)
    {
        // wParam 1 asks the slider to redraw after the position changes.
        SendMessage(slider.m_hWnd, TBM_SETPOS, 1, nPos);
    }

    internal static void DefaultOnMouseMove(CWnd wnd, uint nFlags, CPoint point)
    {
        wnd.Default();
    }

    internal static void MapWindowPoints(CWnd wnd, CWnd pwndTo, tagPOINT[] lpPoint, uint nCount)
    {
        // A null pwndTo maps through GetSafeHwnd to a null handle, giving screen coordinates.
        MapWindowPoints(wnd.m_hWnd, GetSafeHwnd(pwndTo), lpPoint, nCount);
    }

    internal static CWnd SetCapture(CWnd wnd)
    {
        // Wraps the handle of the window that held capture before.
        return CWnd.FromHandle(SetCapture(wnd.m_hWnd));
    }

    internal static void ClientToScreen(CWnd wnd, ref tagPOINT lpPoint)
    {
        ClientToScreen(wnd.m_hWnd, ref lpPoint);
    }

    internal static void ScreenToClient(CWnd wnd, ref tagPOINT lpPoint)
    {
        ScreenToClient(wnd.m_hWnd, ref lpPoint);
    }

    internal static nint LoadCursor(CWinApp app, uint nIDResource)
    {
        // The module is located with the ID as a cursor group, and the ID itself is passed as an
        // integer resource name.
        return LoadCursorW(AfxFindResourceHandle((ushort)nIDResource, RT_GROUP_CURSOR), (ushort)nIDResource);
    }

    internal static void DefaultOnSize(CWnd wnd, uint nType, int cx, int cy)
    {
        wnd.Default();
    }

    internal static int DrawEdge(CDC dc, ref tagRECT lpRect, uint nEdge, uint nFlags)
    {
        return DrawEdge(dc.m_hDC, ref lpRect, nEdge, nFlags);
    }

    internal static int CreateDC(ref CDC dc, string lpszDriverName, string lpszDeviceName, string lpszOutput, nint lpInitData)
    {
        // The created device context handle is attached to dc, and Attach's result is returned.
        return dc.Attach(CreateDCW(lpszDriverName, lpszDeviceName, lpszOutput, lpInitData));
    }

    internal static int GetLineCount(CTextBuffer textBuffer)
    {
        return textBuffer.m_nLineCount;
    }

    internal static int GetCurrentTrace(CTraceGraph graph)
    {
        return graph.m_nCurrentTrace;
    }

    internal static EventMode GetEventMode(CTraceGraph graph)
    {
        return graph.m_eventMode;
    }

    internal static void GroupOfLinesCol2(CTextBuffer pTextBuffer, int nLinesInGroup)
    {
        // Switches to two columns, writes nLinesInGroup new lines as one group, then goes back to
        // one column; with 0 the group holds no lines.
        pTextBuffer.SetColumnCount(2);
        pTextBuffer.BeginGroup(0);
        for (int i = 0; i < nLinesInGroup; i++)
        {
            pTextBuffer.NewLine(1, 0);
        }
        pTextBuffer.EndGroup(0);
        pTextBuffer.SetColumnCount(1);
    }

    internal static int PostMessage(CWnd wnd, uint message, uint wParam, int lParam)
    {
        return PostMessageW(wnd.m_hWnd, message, wParam, lParam);
    }

    internal static void MDIActivate(CMDIChildWnd childWnd)
    {
        // WM_MDIACTIVATE goes to the MDI client, the child's parent, with the child's handle as
        // wParam.
        SendMessage(childWnd.GetParent().m_hWnd, WM_MDIACTIVATE, (uint)childWnd.m_hWnd, 0);
    }

    internal static IAtlStringMgr GetStringManager()
    {
        return AfxGetStringManager();
    }

    internal static POSITION AddTail(CTrcElementList list, CTrcListElement newElement)
    {
        return list.AddTail(newElement);
    }

    internal static CTrcListElement RemoveHead(CTrcElementQueue queue)
    {
        return (CTrcListElement)queue.RemoveHead();
    }

    internal static int GetItemCount(CListCtrl listCtrl)
    {
        return SendMessage(listCtrl.m_hWnd, LVM_GETITEMCOUNT, 0, 0);
    }

    internal static CListCtrl GetListCtrl(CListView listView)
    {
        // The list view's own window is the list control, so the view is cast directly.
        return (CListCtrl)(CWnd)listView;
    }

    internal static nint GetStartPosition(CFileDialog dialog)
    {
        // Returns the address of the dialog's file name buffer as the start position.
        return dialog.GetOFN().lpstrFile;
    }

    internal static int IsEmpty(CObList list)
    {
        // 1 when m_nCount is 0, else 0.
        return list.m_nCount == 0 ? 1 : 0;
    }
}
