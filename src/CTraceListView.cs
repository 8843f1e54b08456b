/// <summary>
/// The list of the trace-list window's traces: a list view whose control is the view's own window
/// (HWND at image +32), read by Module1's CTraceListView routines (GetSelectedElements … jrz).
/// </summary>
public unsafe class CTraceListView : CListView
{
    /// <summary>The view's creation: the one-time setup of the first view, then the base (OnCreate).</summary>
    public new int OnCreate(CREATESTRUCT lpCreateStruct)
    {
        return Module1.OnCreate((CTraceListView*)m_pThis, null);
    }

    /// <summary>The document's trace list changed: the list shows one item a trace, in its order, the element as the item's data (GetItemData).</summary>
    public override void OnUpdate(CView pSender, int lHint, CObject pHint)
    {
        CListCtrl* listCtrl = Module1.GetListCtrl((CListView*)m_pThis);
        while (Module1.GetItemCount(listCtrl) != 0)
        {
            Module1.SendMessage(m_hWnd, LVM_DELETEITEM, 0u, 0);
        }
        CTrcElementList traces = ((CTraceListDoc)m_pDocument).m_traceList;
        for (int i = 0; i < traces.Count; i++)
        {
            CString name;
            CString.Set(&name, traces[i].m_strName);
            var item = new tagLVITEMW { mask = LVIF_TEXT | LVIF_PARAM, iItem = i, pszText = name.m_pszData, lParam = (int)traces[i].m_pThis };
            Module1.InsertItem(listCtrl, &item);
        }
    }

    /// <summary>Brings the list forward: the list control gets the focus.</summary>
    public void ActivateList()
    {
        SetFocus();
    }
}
