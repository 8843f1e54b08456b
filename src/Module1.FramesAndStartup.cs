/*
 * Connects a trace-list frame, its list view, a tabbed trace view and some helper objects to the
 * functions that do the work, and holds the module's managed startup and shutdown steps. Most
 * frame command and update handlers read the int at offset 536 of the frame and forward it, plus
 * any command UI pointer. List view and image list helpers send list view messages to the window
 * handle stored at offset 32 of the control. The tabbed view keeps its active page pointer at
 * offset 304 and that page's index at 308; SelectPage, ActivatePage, HandlePageKey and OnGetDefID
 * all share these. The startup helpers share static progress flags and a domain count: Initialize
 * increments the count, and DomainUnload or Cleanup decrements it, with the last domain tearing
 * down the default domain.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;


internal unsafe partial class Module1
{
    internal static void OnKeyDown(CTraceListFrame* frame, uint nChar, uint nRepCnt, uint nFlags)
    {
        // The frame is passed on as a plain window, so key handling is the shared window-level
        // routine.
        OnKeyDown((CWnd*)frame, nChar, nRepCnt, nFlags);
    }


    internal static void OnZoomOut(CTraceListFrame* frame)
    {
        // Each handler from here on reads the same int at offset 536 of the frame, so all these
        // commands act on one shared target.
        OnZoomOut(*(int*)((nint)frame + 536));
    }


    internal static void OnUpdateZoomOut(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        OnUpdateZoomOut(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void OnZoomIn(CTraceListFrame* frame)
    {
        OnZoomIn(*(int*)((nint)frame + 536));
    }


    internal static void OnUpdateZoomIn(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        OnUpdateZoomIn(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void OnViewGrid(CTraceListFrame* frame)
    {
        ToggleGrid(*(int*)((nint)frame + 536));
    }


    internal static void OnUpdateViewGrid(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        OnUpdateGrid(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void OnZoomReset(CTraceListFrame* frame)
    {
        ResetZoom(*(int*)((nint)frame + 536));
    }


    internal static void OnUpdateZoomReset(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        OnUpdateResetZoom(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void OnToggleLabels(CTraceListFrame* frame)
    {
        OnToggleLabels(*(int*)((nint)frame + 536));
    }


    internal static void OnUpdateLabels(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        OnUpdateLabels(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void OnViewScale(CTraceListFrame* frame)
    {
        ToggleScale(*(int*)((nint)frame + 536));
    }


    internal static void OnToggleCursor(CTraceListFrame* frame)
    {
        OnToggleCursor(*(int*)((nint)frame + 536));
    }


    internal static void OnViewHeader(CTraceListFrame* frame)
    {
        // The -1 is passed as ShowHeader's second argument in place of a specific value.
        ShowHeader(*(int*)((nint)frame + 536), -1);
    }


    internal static void OnNextTrace(CTraceListFrame* frame)
    {
        // The step happens only when HasTrace, given the separate int at offset 540, reports
        // nonzero; otherwise the command does nothing.
        if (HasTrace(*(int*)((nint)frame + 540)) != 0)
        {
            IncrementTrace(*(int*)((nint)frame + 536), 1);
        }
    }


    internal static void OnPrevTrace(CTraceListFrame* frame)
    {
        if (HasTrace(*(int*)((nint)frame + 540)) != 0)
        {
            // Differs from OnNextTrace only in the step, -1 instead of 1.
            IncrementTrace(*(int*)((nint)frame + 536), -1);
        }
    }


    internal static void OnModeSelect(CTraceListFrame* frame)
    {
        OnModeSelect(*(int*)((nint)frame + 536));
    }


    internal static void OnUpdateModeSelect(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        OnUpdateModeSelect(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void OnModeEdit(CTraceListFrame* frame)
    {
        OnModeEdit(*(int*)((nint)frame + 536));
    }


    internal static void OnUpdateModeEdit(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        OnUpdateModeEdit(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void OnModeInsert(CTraceListFrame* frame)
    {
        OnModeInsert(*(int*)((nint)frame + 536));
    }


    internal static void OnUpdateModeInsert(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        OnUpdateModeInsert(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void OnNextEvent(CTraceListFrame* frame)
    {
        // GotoEvent takes 0 for the next event and 1 for the previous one.
        GotoEvent(*(int*)((nint)frame + 536), 0);
    }


    internal static void OnUpdateNextEvent(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        OnUpdateNextEvent(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void OnPrevEvent(CTraceListFrame* frame)
    {
        GotoEvent(*(int*)((nint)frame + 536), 1);
    }


    internal static void OnUpdatePrevEvent(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        // The previous-event command shares the next-event update routine, so both menu items are
        // enabled and checked by the same rule.
        OnUpdateNextEvent(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void OnOverlayRefresh(CTraceListFrame* frame)
    {
        OnOverlayRefresh(*(int*)((nint)frame + 536));
    }


    internal static void OnLsaLeftStart(CTraceListFrame* frame)
    {
        // The left-start command passes part 1 and the right-end command passes part 4; each
        // command's update handler passes the same part.
        SetLsaMode(*(int*)((nint)frame + 536), (LsaPart)1);
    }


    internal static void OnUpdateLsaLeftStart(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        OnUpdateLsaMode(*(int*)((nint)frame + 536), (LsaPart)1, pCmdUI);
    }


    internal static void OnLsaRightEnd(CTraceListFrame* frame)
    {
        SetLsaMode(*(int*)((nint)frame + 536), (LsaPart)4);
    }


    internal static void OnUpdateLsaRightEnd(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        OnUpdateLsaMode(*(int*)((nint)frame + 536), (LsaPart)4, pCmdUI);
    }


    internal static void OnOverlayClear(CTraceListFrame* frame)
    {
        OnOverlayClear(*(int*)((nint)frame + 536));
    }


    internal static void OnUpdateOverlayClear(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        OnUpdateOverlayClear(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void OnToggleOverlay(CTraceListFrame* frame)
    {
        OnToggleOverlay(*(int*)((nint)frame + 536));
    }


    internal static void OnUpdateOverlay(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        OnUpdateOverlay(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void OnMarkerClear(CTraceListFrame* frame)
    {
        OnMarkerClear(*(int*)((nint)frame + 536));
    }


    internal static void OnUpdateMarkerClear(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        OnUpdateMarkerClear(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void OnMarkerAutolocate(CTraceListFrame* frame)
    {
        OnMarkerAutolocate(*(int*)((nint)frame + 536));
    }


    internal static void OnUpdateMarkerAutolocate(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        // Autolocate takes its enabled state from the marker-clear update routine.
        OnUpdateMarkerClear(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void OnViewEvents(CTraceListFrame* frame)
    {
        OnViewEvents(*(int*)((nint)frame + 536));
    }


    internal static void OnViewMarkers(CTraceListFrame* frame)
    {
        OnViewMarkers(*(int*)((nint)frame + 536));
    }


    internal static void OnUpdateCursor(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        OnUpdateCursor(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void OnUpdateMarkerMode(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        OnUpdateMarkerMode(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void OnUpdateEditCut(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        // The cut command's enabled state comes from the list-insert update routine.
        OnUpdateListInsert(frame, pCmdUI);
    }


    internal static void OnFileStore(CTraceListFrame* frame)
    {
        StoreTraces(frame, 1);
    }


    internal static void OnKeyboard(CTraceListFrame* frame)
    {
        RunSWKBD();
    }


    internal static void SetName(CTrcListElement* element, CString* csName)
    {
        // The name is copied into the string member at offset 4 of the element.
        Assign((CString*)((nint)element + 4), csName);
    }


    internal static CRuntimeClass* GetTraceListViewRuntimeClass()
    {
        CRuntimeClass* result;
        result = GetListViewRuntimeClass();
        return result;
    }


    internal static AFX_MSGMAP* GetMessageMap(CTraceListView* view)
    {
        AFX_MSGMAP* result;
        result = GetTraceListViewMessageMap();
        return result;
    }


    internal static void OnDraw(CTraceListView* view, CDC* pDC)
    {
        CTraceListDoc* doc;
        // The document is fetched but not used; the list control draws the items itself.
        doc = (CTraceListDoc*)GetDocument((CView*)view);
    }


    internal static void GetSelectedElements(CTraceListView* view, CObList* pList)
    {
        // The selected count fixes the number of loop passes. Each GetNextItem call starts after
        // the previous index, beginning at -1, with flag 2 (LVNI_SELECTED), so the items arrive in
        // list order. Items are appended to pList without clearing it first.
        CListCtrl* listCtrl = GetListCtrl((CListView*)view);
        int selectedCount = (int)GetSelectedCount(listCtrl);
        int item = -1;
        for (int i = 0; i < selectedCount; i++)
        {
            item = GetNextItem(listCtrl, item, 2);
            CTrcListElement* element = GetItemData(listCtrl, item);
            AddTail(pList, (CObject*)element);
        }
    }


    internal static void SelectAll(CTraceListView* view)
    {
        CListCtrl* listCtrl = GetListCtrl((CListView*)view);
        int itemCount = GetItemCount(listCtrl);
        for (int i = 0; i < itemCount; i++)
        {
            // Mask 2 and state 2 set only the LVIS_SELECTED bit, so other item states stay
            // unchanged.
            SetItemState(listCtrl, i, 2u, 2u);
        }
    }


    internal static int HasItems(CTraceListView* view)
    {
        CListCtrl* listCtrl = GetListCtrl((CListView*)view);
        return GetItemCount(listCtrl) != 0 ? 1 : 0;
    }


    internal static int GetSelectedCount(CTraceListView* view)
    {
        CListCtrl* listCtrl = GetListCtrl((CListView*)view);
        return (int)GetSelectedCount(listCtrl);
    }


    internal static int FindElement(CTraceListView* view, CTrcListElement* pElement)
    {
        CListCtrl* listCtrl = GetListCtrl((CListView*)view);
        int itemCount = GetItemCount(listCtrl);
        // This is a linear search by pointer identity over the stored item data. It returns the
        // first matching row, or -1 when the element is not in the list.
        for (int i = 0; i < itemCount; i++)
        {
            CTrcListElement* element = GetItemData(listCtrl, i);
            if ((nint)element == (nint)pElement)
            {
                return i;
            }
        }
        return -1;
    }


    internal static CTrcListElement* GetElement(CTraceListView* view, int nIndex)
    {
        CTrcListElement* result;
        CListCtrl* listCtrl = GetListCtrl((CListView*)view);
        // Any index outside 0 to count-1 gives null instead of passing a bad row to the control.
        if (nIndex < 0 || nIndex >= GetItemCount(listCtrl))
        {
            result = null;
        }
        else
        {
            result = GetItemData(listCtrl, nIndex);
        }
        return result;
    }


    internal static int OnCreate(CTraceListView* view, tagCREATESTRUCTW* lpCreateStruct)
    {
        // The image lists are built once per process, and the static flag is set only on success.
        // A failure returns -1, which aborts creating the window, and leaves the flag clear so the
        // next view tries again.
        if (listViewSetupDone == 0)
        {
            if (CreateImageLists(view) != 0)
            {
                listViewSetupDone = 1;
            }
            else
            {
                return -1;
            }
        }
        // The base creation result is reduced to -1 on failure or 0 on success.
        return OnCreate((CView*)view, lpCreateStruct) == -1 ? -1 : 0;
    }


    /// <summary>
    /// The notification is answered with a result of 0 and no other action.
    /// </summary>
    internal static void jrz(CTraceListView* view, tagNMHDR* pNMHDR, int* pResult)
    {
        *pResult = 0;
    }


    internal static int InsertItem(CListCtrl* listCtrl, tagLVITEMW* pItem)
    {
        return SendMessage(*(int*)((nint)listCtrl + 32), LVM_INSERTITEMW, 0u, pItem);
    }


    internal static int SetColumnWidth(CListCtrl* listCtrl, int nCol, int cx)
    {
        // Only the low 16 bits of cx reach the control. For example, -1 becomes 65535.
        return SendMessage(*(int*)((nint)listCtrl + 32), LVM_SETCOLUMNWIDTH, (uint)nCol, (ushort)(cx & 65535));
    }


    internal static int GetColumnWidth(CListCtrl* listCtrl, int nCol)
    {
        return SendMessage(*(int*)((nint)listCtrl + 32), LVM_GETCOLUMNWIDTH, (uint)nCol, 0);
    }


    internal static int SetItem(CListCtrl* listCtrl, tagLVITEMW* pItem)
    {
        return SendMessage(*(int*)((nint)listCtrl + 32), LVM_SETITEMW, 0u, pItem);
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsUnresolved(CComCtlWrapper.ImageList_Add_Type* function)
    {
        // A zero in the function pointer slot means the entry point was not resolved.
        return *(int*)function == 0;
    }


    internal static int Add(CImageList* imageList, CBitmap* pbmImage, CBitmap* pbmMask)
    {
        // The handle used is the image list handle stored at offset 4; GetSafeHandle reads the
        // same slot.
        return AfxImageList_Add(*(int*)((nint)imageList + 4), (HBITMAP__*)GetSafeHandle((CGdiObject*)pbmImage), (HBITMAP__*)GetSafeHandle((CGdiObject*)pbmMask));
    }


    internal static int MessageBox(HWND__* hWnd, char* lpText, char* lpCaption, uint uType)
    {
        int result = default;
        result = MessageBoxW(hWnd, lpText, lpCaption, uType);
        return result;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsUnresolved(CComCtlWrapper.ImageList_ReplaceIcon_Type* function)
    {
        return *(int*)function == 0;
    }


    internal static HINSTANCE__* GetModuleHandle(CDllIsolationWrapperBase* wrapper)
    {
        // The module handle is looked up once and cached at offset 4. GetModuleHandleW is tried
        // first with the name stored at offset 12, and LoadLibraryW is used only if the module is
        // not already loaded. The byte at offset 8 then records whether that load succeeded. If
        // both calls return zero, the next call tries again.
        if (*(int*)((nint)wrapper + 4) == 0)
        {
            *(int*)((nint)wrapper + 4) = GetModuleHandleW(OperatorPCXSTR((ATL.CSimpleStringT*)((nint)wrapper + 12)));
            if (*(int*)((nint)wrapper + 4) == 0)
            {
                *(int*)((nint)wrapper + 4) = LoadLibraryW(OperatorPCXSTR((ATL.CSimpleStringT*)((nint)wrapper + 12)));
                int loaded = *(int*)((nint)wrapper + 4) != 0 ? 1 : 0;
                *(sbyte*)((nint)wrapper + 8) = (sbyte)loaded;
            }
        }
        return (HINSTANCE__*)*(int*)((nint)wrapper + 4);
    }


    internal static int Add(CImageList* imageList, HICON__* hIcon)
    {
        // Index -1 tells ImageList_ReplaceIcon to append the icon instead of replacing one.
        return AfxImageList_ReplaceIcon(*(int*)((nint)imageList + 4), -1, hIcon);
    }


    internal static HICON__* LoadIcon(CWinApp* app, uint nIDResource)
    {
        // Resource type 14 is RT_GROUP_ICON, so the lookup finds the module that holds the icon
        // group with this id.
        return LoadIconW(AfxFindResourceHandle((ushort)nIDResource, 14), (ushort)nIDResource);
    }


    internal static _IMAGELIST* GetSafeHandle(CImageList* imageList)
    {
        _IMAGELIST* result;
        if (imageList == null)
        {
            result = null;
        }
        else
        {
            result = (_IMAGELIST*)*(int*)((nint)imageList + 4);
        }
        return result;
    }


    internal static CImageList* SetImageList(CListCtrl* listCtrl, CImageList* pImageList, int nImageList)
    {
        // The control returns the image list it used before, which is wrapped back into a
        // CImageList pointer; a null pImageList sends a null handle.
        return ImageListFromHandle(SendMessage(*(int*)((nint)listCtrl + 32), LVM_SETIMAGELIST, (uint)nImageList, GetSafeHandle(pImageList)));
    }


    internal static int GetNextItem(CListCtrl* listCtrl, int nItem, int nFlags)
    {
        // Only the low 16 bits of the flags are sent, as with SetColumnWidth.
        return SendMessage(*(int*)((nint)listCtrl + 32), LVM_GETNEXTITEM, (uint)nItem, (ushort)(nFlags & 65535));
    }


    internal static uint GetSelectedCount(CListCtrl* listCtrl)
    {
        return (uint)SendMessage(*(int*)((nint)listCtrl + 32), LVM_GETSELECTEDCOUNT, 0u, 0);
    }


    internal static int DeleteItem(CListCtrl* listCtrl, int nItem)
    {
        return SendMessage(*(int*)((nint)listCtrl + 32), LVM_DELETEITEM, (uint)nItem, 0);
    }


    internal static void Destruct(CListView* listView)
    {
        Destruct((CCtrlView*)listView);
    }


    internal static CRuntimeClass* GetTraceViewRuntimeClass()
    {
        CRuntimeClass* result;
        result = GetFormViewRuntimeClass();
        return result;
    }


    internal static void DoDataExchange(CTraceView* view, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)view, pDX);
    }


    internal static AFX_MSGMAP* GetMessageMap(CTraceView* view)
    {
        AFX_MSGMAP* result;
        result = GetTraceViewMessageMap();
        return result;
    }


    internal static void SelectPage(CTraceView* view, PageIndex pageNew)
    {
        CDialog* page;
        // Pages 0 and 1 have their own fields. Later pages come from an array at offset 200, so
        // page 3 reads offset 200 + (3 - 2) * 4 = 204.
        if ((int)pageNew == 0)
        {
            page = (CDialog*)*(int*)((nint)view + 192);
        }
        else if (pageNew == (PageIndex)1)
        {
            page = (CDialog*)*(int*)((nint)view + 196);
        }
        else
        {
            page = (CDialog*)*(int*)((nint)view + 200 + ((int)pageNew - 2) * 4);
        }
        // Selecting the page that is already active does nothing.
        if ((nint)page != (nint)(uint)(*(int*)((nint)view + 304)))
        {
            // Removing WS_VISIBLE (0x10000000) and adding WS_DISABLED (0x08000000) hides and
            // disables the old page before the new one is activated. The old page is then
            // invalidated so it repaints.
            ModifyStyle((CWnd*)*(int*)((nint)view + 304), 268435456u, 134217728u, 0u);
            ActivatePage(view, page, pageNew);
            Invalidate((CWnd*)*(int*)((nint)view + 304), 1);
        }
    }


    internal static void ActivatePage(CTraceView* view, CDialog* pPage, PageIndex pageNew)
    {
        *(int*)((nint)view + 308) = (int)pageNew;
        *(int*)((nint)view + 304) = (int)pPage;
        // The new page gets the reverse style change: WS_DISABLED is removed and WS_VISIBLE is
        // added.
        ModifyStyle((CWnd*)*(int*)((nint)view + 304), 134217728u, 268435456u, 0u);
        // Control 1071 is the view's tab control; its selection is kept equal to the active page
        // index.
        CTabCtrl* tabCtrl = (CTabCtrl*)GetDlgItem((CWnd*)view, 1071);
        SetCurSel(tabCtrl, *(int*)((nint)view + 308));
        CWnd* focus = GetFocusWindow();
        // If the tab control already has focus, it keeps it; otherwise focus moves into the page
        // or onto the tabs.
        if (focus == null || *(int*)((nint)focus + 32) != *(int*)((nint)tabCtrl + 32))
        {
            focus = GetNextDlgTabItem((CWnd*)*(int*)((nint)view + 304), (CWnd*)0, 0);
            // Focus moves to the page's first control only when it exists and has the tab-stop
            // style (WS_TABSTOP); otherwise the tab control gets focus.
            if (*(int*)((nint)focus + 32) != 0 && (GetStyle(focus) & WS_TABSTOP) != 0u)
            {
                SetFocus((CWnd*)*(int*)((nint)view + 304));
            }
            else
            {
                SetFocus((CWnd*)tabCtrl);
            }
        }
    }


    internal static void jts(CTraceView* view, int bAttach)
    {
        // Passes the attach flag through to the page held at offset 196.
        fyn((CAnalysisPage*)*(int*)((nint)view + 196), bAttach);
    }


    internal static int HandlePageKey(CTraceView* view, tagMSG* pMsg, CDialog* pPage)
    {
        // Only WM_KEYDOWN (256) is handled. The message id is read at offset 4 and the key code at
        // offset 8.
        if (*(int*)((nint)pMsg + 4) != 256)
        {
            return 0;
        }
        // Virtual keys 16 and 17 are Shift and Control; a negative GetKeyState result means the
        // key is held down.
        int shiftDown = GetKeyState(16) < 0 ? 1 : 0;
        int controlDown = GetKeyState(17) < 0 ? 1 : 0;
        int backward = shiftDown;
        int key = *(int*)((nint)pMsg + 8);
        // With Control held, Page Up (33) and Page Down (34) always switch pages, whatever page
        // was passed; Page Up moves backward. Any other key except Tab (9) is not handled.
        if (key == 33 || key == 34)
        {
            if (controlDown == 0)
            {
                return 0;
            }
            pPage = null;
            backward = key == 33 ? 1 : 0;
        }
        else if (key != 9)
        {
            return 0;
        }

        if (controlDown != 0)
        {
            // Pages 0 and 1 are fixed, and the count at offset 284 adds more after them. With a
            // count of 3, lastPage is 4: moving forward from 4 wraps to 0, and moving backward
            // from 0 wraps to 4.
            int lastPage = *(int*)((nint)view + 284) + 2 - 1;
            int currentPage = *(int*)((nint)view + 308);
            int nextPage;
            if (backward != 0)
            {
                nextPage = currentPage == 0 ? lastPage : currentPage - 1;
            }
            else
            {
                nextPage = currentPage == lastPage ? 0 : currentPage + 1;
            }
            SelectPage(view, (PageIndex)nextPage);
            return 1;
        }
        if (pPage == null)
        {
            return 0;
        }

        CWnd* focus = GetFocusWindow();
        // This walks up from the focused window to the page's direct child that contains it. The
        // loop assumes focus is somewhere inside pPage.
        while (true)
        {
            CWnd* parent = GetParent(focus);
            if (*(int*)((nint)parent + 32) == *(int*)((nint)pPage + 32))
            {
                break;
            }
            focus = parent;
        }
        CWnd* target;
        if (backward != 0)
        {
            target = focus;
        }
        else
        {
            target = GetNextDlgTabItem((CWnd*)pPage, focus, 0);
        }
        // The key is taken only when the move would wrap to the page's first tab stop. That
        // happens with Tab from the last control, or Shift+Tab from the first. All other moves are
        // left to the page's own dialog navigation.
        if (*(int*)((nint)GetNextDlgTabItem((CWnd*)pPage, (CWnd*)0, 0) + 32) != *(int*)((nint)target + 32))
        {
            return 0;
        }
        // The wrapping key goes to the form view's own handling, and the message is reported as
        // handled.
        PreTranslateMessage((CFormView*)view, pMsg);
        return 1;
    }


    internal static int PreTranslateMessage(CTraceView* view, tagMSG* pMsg)
    {
        int result;
        // Passing null means only Control-based page switching applies here; plain Tab inside a
        // page falls through to the form view.
        if (HandlePageKey(view, pMsg, null) != 0)
        {
            result = 1;
        }
        else
        {
            result = PreTranslateMessage((CFormView*)view, pMsg);
        }
        return result;
    }


    internal static int OnGetDefID(CTraceView* view, uint wParam, int lParam)
    {
        uint pageResult;
        // With no active page there is no default button, and 0 is returned.
        if (*(int*)((nint)view + 304) != 0)
        {
            pageResult = GetDefID((CDialog*)*(int*)((nint)view + 304));
        }
        else
        {
            pageResult = 0u;
        }
        return (int)pageResult;
    }


    internal static void OnEventRefresh(CTraceView* view)
    {
        // This handler and the other event commands all act on the page at offset 196.
        Refresh((CAnalysisPage*)*(int*)((nint)view + 196));
    }


    internal static void OnEventEdit(CTraceView* view)
    {
        EditEvent((CAnalysisPage*)*(int*)((nint)view + 196));
    }


    internal static void OnEventDelete(CTraceView* view)
    {
        DeleteEvent((CAnalysisPage*)*(int*)((nint)view + 196));
    }


    internal static void OnEventInsert(CTraceView* view)
    {
        InsertEvent((CAnalysisPage*)*(int*)((nint)view + 196));
    }


    internal static void OnLButtonDown(CTraceView* view, uint nFlags, CPoint point)
    {
        OnLButtonDown((CWnd*)view, nFlags, point);
    }


    internal static uint GetDefID(CDialog* dialog)
    {
        // DM_GETDEFID asks the dialog for its default push button.
        return (uint)SendMessage(*(int*)((nint)dialog + 32), DM_GETDEFID, 0u, 0);
    }


    internal static void AllocateTraceBuffer(CExcpt* excpt, CTrcElementPtrList* pSelectedTraces)
    {
        *(int*)((nint)excpt + 232) = 0;
        // The buffer is allocated only when the flag at offset 228 is set; otherwise the pointer
        // at 232 stays null. The counter at 236 is reset in both cases.
        if (*(int*)((nint)excpt + 228) != 0)
        {
            uint traceCount = (uint)GetCount((CObList*)pSelectedTraces);
            uint size;
            // Two bytes are allocated per selected trace, one ushort each, so 5 traces take 10
            // bytes. A count above 2147483647 would overflow when doubled, so the size becomes
            // uint.MaxValue instead.
            if (traceCount <= 2147483647u)
            {
                size = traceCount * 2u;
            }
            else
            {
                size = uint.MaxValue;
            }
            ushort* buffer = (ushort*)malloc(size);
            *(int*)((nint)excpt + 232) = (int)buffer;
        }
        *(int*)((nint)excpt + 236) = 0;
    }


    internal static void FreeTraceBuffer(CExcpt* excpt)
    {
        if (*(int*)((nint)excpt + 232) != 0)
        {
            // The pointer is cleared after freeing, so a second call, or a call after no
            // allocation, does nothing.
            free(*(int*)((nint)excpt + 232));
            *(int*)((nint)excpt + 232) = 0;
        }
    }


    internal static int GetSetLabel(CExcpt* excpt, int nSet, CString* csSetLabel)
    {
        int result;
        // Sets 0 to 3 load string resources 1210 to 1213; for example, set 2 loads 1212. Any other
        // set empties the label and returns 0.
        if (nSet < 0 || nSet > 3)
        {
            Empty((ATL.CSimpleStringT*)csSetLabel);
            result = 0;
        }
        else
        {
            LoadString(csSetLabel, (uint)(nSet + 1210));
            result = 1;
        }
        return result;
    }


    internal static void Destruct(CZoomStatePtrList* list)
    {
        Destruct((CZoomStatePtrListBase*)list);
    }


    internal static void Destruct(CZoomStatePtrListBase* list)
    {
        // RemoveAll drops the list's pointers; the zoom states they point to are not deleted here.
        RemoveAll((CPtrList*)list);
    }


    internal static void Push(CZoomStack* stack, double gX0, double gY0, double gX1, double gY1)
    {
        // The 32-byte state holds the second corner (gX1, gY1) at offsets 0 and 8, and the first
        // corner (gX0, gY0) at offsets 16 and 24.
        zoomstate* state = (zoomstate*)@new(32u);
        *(double*)((nint)state + 16) = gX0;
        *(double*)((nint)state + 24) = gY0;
        *(double*)((nint)state) = gX1;
        *(double*)((nint)state + 8) = gY1;
        // When the count has reached the capacity at offset 28, the tail holds the oldest state.
        // That state is unlinked and deleted, so the stack never grows past its capacity.
        if (GetCount((CPtrList*)stack) == *(int*)((nint)stack + 28))
        {
            __POSITION* oldestPosition = GetTailPosition((CPtrList*)stack);
            zoomstate* oldest = *GetAt((CZoomStatePtrListBase*)stack, oldestPosition);
            RemoveAt((CPtrList*)stack, oldestPosition);
            delete((void*)oldest);
        }
        // New states go at the head, so the head is always the newest state.
        AddHead((CZoomStatePtrList*)stack, state);
    }


    internal static zoomstate* Pop(CZoomStack* stack)
    {
        zoomstate* result;
        if (IsEmpty((CPtrList*)stack) != 0)
        {
            result = null;
        }
        else
        {
            // The newest state is unlinked and returned, and the caller becomes responsible for
            // deleting it; an empty stack gives null.
            result = RemoveHead((CZoomStatePtrListBase*)stack);
        }
        return result;
    }


    internal static void Clear(CZoomStack* stack)
    {
        // Unlike Pop, this deletes every state it removes.
        while (IsEmpty((CPtrList*)stack) == 0)
        {
            zoomstate* state = RemoveHead((CZoomStatePtrListBase*)stack);
            delete((void*)state);
        }
    }


    internal static __POSITION* AddHead(CZoomStatePtrList* list, zoomstate* newElement)
    {
        return AddHead((CPtrList*)list, (void*)newElement);
    }


    internal static zoomstate* RemoveHead(CZoomStatePtrListBase* list)
    {
        return (zoomstate*)RemoveHead((CPtrList*)list);
    }


    internal static zoomstate** GetNext(CZoomStatePtrListBase* list, __POSITION** rPosition)
    {
        return (zoomstate**)hwp((CPtrList*)list, rPosition);
    }


    internal static zoomstate** GetAt(CZoomStatePtrListBase* list, __POSITION* position)
    {
        return (zoomstate**)GetAt((CPtrList*)list, position);
    }


    internal static __POSITION* GetTailPosition(CPtrList* list)
    {
        // Reads the list's tail node pointer, stored at offset 8, without a call into the list
        // class.
        return (__POSITION*)*(int*)((nint)list + 8);
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInDllMain()
    {
        // uint.MaxValue in __native_dllmain_reason means no DllMain call is in progress. 1 means
        // process attach, and 0 means process detach.
        return __native_dllmain_reason != uint.MaxValue;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInProcessAttach()
    {
        return __native_dllmain_reason == 1u;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInProcessDetach()
    {
        return __native_dllmain_reason == 0u;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInVcclrit()
    {
        return __native_vcclrit_reason != uint.MaxValue;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSafeForManagedCode()
    {
        // Managed code can run in three cases: outside DllMain, when a __native_vcclrit_reason is
        // set, or during a DllMain reason other than process attach or detach. For example, reason
        // 2 returns true.
        if (__native_dllmain_reason == uint.MaxValue)
        {
            return true;
        }
        if (__native_vcclrit_reason != uint.MaxValue)
        {
            return true;
        }
        return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
    }


    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }


    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
    }


    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
    }


    internal static void RegisterModuleUninitializer(EventHandler handler)
    {
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }


    [SecuritySafeCritical]
    internal static Guid FromGUID(_GUID* guid)
    {
        // Data1 is read as 4 bytes, Data2 and Data3 as 2 bytes each, and the eight Data4 bytes one
        // by one, in the native GUID layout.
        return new Guid((uint)(*(int*)guid), *(ushort*)((nint)guid + 4), *(ushort*)((nint)guid + 6), *(byte*)((nint)guid + 8), *(byte*)((nint)guid + 9), *(byte*)((nint)guid + 10), *(byte*)((nint)guid + 11), *(byte*)((nint)guid + 12), *(byte*)((nint)guid + 13), *(byte*)((nint)guid + 14), *(byte*)((nint)guid + 15));
    }


    [SecuritySafeCritical]
    internal static int DoNothing(void* cookie)
    {
        // The cookie is ignored; the call simply returns 0.
        GC.KeepAlive((object)int.MaxValue);
        return 0;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    [SecuritySafeCritical]
    internal static bool NeedsInitialization()
    {
        // Initialization is needed when per-process work exists and the default domain has not
        // done it yet. It is also needed when native work exists, the default domain has not done
        // it, and native startup is still in state 0.
        return (HasPerProcess() && !defaultDomainInitializedPerProcess) || (HasNative() && !defaultDomainInitializedNative && (int)__native_startup_state == 0);
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsUninitialization()
    {
        bool result = default;
        result = defaultDomainEntered;
        return result;
    }


    internal static void InitCurrentDomainInitialized()
    {
        currentDomainInitialized = 0;
    }


    internal static void InitCurrentDomainUninitialized()
    {
        currentDomainUninitialized = 0;
    }


    internal static void InitIsDefaultDomain()
    {
        isDefaultDomain = false;
    }


    internal static void InitInitializedVtables()
    {
        initializedVtables = (CrtImplementationDetails.Progress.State)0;
    }


    internal static void InitInitializedNative()
    {
        initializedNative = (CrtImplementationDetails.Progress.State)0;
    }


    internal static void InitInitializedPerProcess()
    {
        initializedPerProcess = (CrtImplementationDetails.Progress.State)0;
    }


    internal static void InitInitializedPerAppDomain()
    {
        initializedPerAppDomain = (CrtImplementationDetails.Progress.State)0;
    }


    [SecurityCritical]
    internal static void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* support)
    {
        // The message is stored before the work starts, so if InitializeDefaultDomain throws, the
        // failure is reported with this text.
        Assign((StringRoot*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializeDefaultDomain();
    }


    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void InitializeUninitializer(CrtImplementationDetails.LanguageSupport* support)
    {
        Assign((StringRoot*)support, "The C++ module failed to load during registration for the unload events.\n");
        // After registration, DomainUnload runs when the domain unloads; the message above
        // describes a failure in this step.
        EventHandler handler = new EventHandler(DomainUnload);
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }


    [SecurityCritical]
    internal static void UninitializeAppDomain()
    {
        _app_exit_callback();
    }


    [SecurityCritical]
    internal static int _UninitializeDefaultDomain(void* cookie)
    {
        // Native CRT shutdown through _cexit happens only when native startup was done from the
        // static constructor. Afterwards the startup state goes back to 0 so it can start again.
        // The other flags are cleared in every case.
        _exit_callback();
        defaultDomainInitializedPerProcess = false;
        if (initializedNativeFromCctor)
        {
            _cexit();
            __native_startup_state = (__enative_startup_state)0;
            initializedNativeFromCctor = false;
        }
        defaultDomainInitializedNative = false;
        return 0;
    }


    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [PrePrepareMethod]
    internal static void DomainUnload(object source, EventArgs arguments)
    {
        // The exchange on currentDomainUninitialized makes this handler run its body at most once even if the unload
        // event fires repeatedly or concurrently, and only after currentDomainInitialized marks initialization as
        // begun.
        if (currentDomainInitialized != 0 && Interlocked.Exchange(ref currentDomainUninitialized, 1) == 0)
        {
            // Only the domain whose decrement brings the count to zero also shuts down the default
            // domain, after its own exit callbacks.
            bool lastUser = Interlocked.Decrement(ref allDomainsCount) == 0;
            _app_exit_callback();
            if (lastUser)
            {
                UninitializeDefaultDomain();
            }
        }
    }


    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void Cleanup(CrtImplementationDetails.LanguageSupport* support, Exception innerException)
    {
        try
        {
            // This undoes the increment made in Initialize, with the same last-domain rule as
            // DomainUnload.
            bool lastUser = Interlocked.Decrement(ref allDomainsCount) == 0;
            UninitializeAppDomain();
            if (lastUser)
            {
                UninitializeDefaultDomain();
            }
        }
        catch (Exception nestedException)
        {
            ThrowNestedModuleLoadException(innerException, nestedException);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }


    [SecurityCritical]
    internal static CrtImplementationDetails.LanguageSupport* Construct(CrtImplementationDetails.LanguageSupport* support)
    {
        Construct((StringRoot*)support);
        return support;
    }


    [SecurityCritical]
    internal static void Destruct(CrtImplementationDetails.LanguageSupport* support)
    {
        Destruct((StringRoot*)support);
    }


    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void Initialize(CrtImplementationDetails.LanguageSupport* support)
    {
        bool counted = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // This generic message is replaced by any later step that assigns its own text. The
            // catch blocks report whichever message was assigned last.
            Assign((StringRoot*)support, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref allDomainsCount);
                counted = true;
            }
            _Initialize(support);
        }
        catch (Exception exception)
        {
            if (counted)
            {
                Cleanup(support, exception);
            }
            // Every failure becomes a ModuleLoadException that carries the current message and the
            // original exception, after the domain count has been undone.
            throw new CrtImplementationDetails.ModuleLoadException(GetTarget((StringRoot*)support), exception);
        }
        catch
        {
            if (counted)
            {
                Cleanup(support, null);
            }
            throw new CrtImplementationDetails.ModuleLoadException(GetTarget((StringRoot*)support), (Exception)null);
        }
    }


    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static StringRoot* Construct(StringRoot* handle)
    {
        // A GC handle with a null target is allocated, and its value is stored in the first
        // pointer-sized slot of the handle.
        IntPtr gcHandle = (IntPtr)GCHandle.Alloc((object)null);
        *(nint*)handle = (nint)gcHandle.ToPointer();
        return handle;
    }
}
