// Stand-in for the MFC members that Module1 calls under short names: window, dialog, CString,
// CObList/CPtrList, GDI wrapper, list view, document and frame members, runtime classes and
// message maps, all acting on the native images at the offsets the routines read.
using System;
using System.Collections.Generic;

internal unsafe partial class Module1
{
    /// <summary>A window's DoDataExchange as UpdateData runs it.</summary>
    internal delegate void DataExchangeProc(CWnd* wnd, CDataExchange* pDX);

    private static readonly Dictionary<nint, DataExchangeProc> s_dataExchange = new Dictionary<nint, DataExchangeProc>();
    private static readonly Dictionary<nint, nint> s_activeViews = new Dictionary<nint, nint>();
    private static readonly HashSet<nint> s_pagesActivated = new HashSet<nint>();
    private static readonly Dictionary<string, nint> s_classImages = new Dictionary<string, nint>();
    private static readonly Dictionary<long, nint> s_gdiWrappers = new Dictionary<long, nint>();
    private static int* s_listItem;

    /// <summary>The MFC base of each class whose runtime class or message map Module1 asks for.</summary>
    private static readonly Dictionary<string, string> s_mfcBases = new Dictionary<string, string>
    {
        { "CCmdTarget", "CObject" }, { "CWnd", "CCmdTarget" }, { "CDocument", "CCmdTarget" },
        { "CDialog", "CWnd" }, { "CPropertyPage", "CDialog" }, { "CPropertySheet", "CWnd" },
        { "CView", "CWnd" }, { "CScrollView", "CView" }, { "CFormView", "CScrollView" },
        { "CCtrlView", "CView" }, { "CListView", "CCtrlView" }, { "CFrameWnd", "CWnd" },
        { "CMDIChildWnd", "CFrameWnd" }, { "CControlBar", "CWnd" }, { "CDialogBar", "CControlBar" },
        { "CTraceGraphBase", "CWnd" },
    };

    /// <summary>Registers the DoDataExchange that UpdateData (UpdateData) runs for a routine's window image.</summary>
    internal static void RegisterDataExchange(CWnd* wnd, DataExchangeProc proc)
    {
        s_dataExchange[(nint)wnd] = proc;
    }

    /// <summary>Records a frame image's active view, which GetActiveView answers.</summary>
    internal static void SetActiveView(CFrameWnd* frame, CView* view)
    {
        s_activeViews[(nint)frame] = (nint)view;
    }

    private static int Hwnd(void* wnd)
    {
        return wnd == null ? 0 : *(int*)((nint)wnd + 32);
    }

    // ---- CWnd ----

    internal static CWnd* GetDlgItem(CWnd* wnd, int nID)
    {
        return WndFromHandle(Win32.FindChild(Hwnd(wnd), nID));
    }

    internal static int ShowWindow(CWnd* wnd, int nCmdShow)
    {
        return ShowWindow(Hwnd(wnd), nCmdShow);
    }

    internal static CWnd* SetFocus(CWnd* wnd)
    {
        return WndFromHandle(SetFocus(Hwnd(wnd)));
    }

    internal static CWnd* GetFocusWindow()
    {
        return WndFromHandle(GetFocus());
    }

    internal static CWnd* GetParent(CWnd* wnd)
    {
        return WndFromHandle(GetParent(Hwnd(wnd)));
    }

    /// <summary>CWnd::FromHandle: the one CWnd image of the handle, null for no handle.</summary>
    internal static CWnd* WndFromHandle(int hWnd)
    {
        return hWnd == 0 ? null : (CWnd*)CWnd.FromHandle(hWnd).m_pThis;
    }

    /// <summary>The style as the window table holds it, with the visible and disabled bits in step.</summary>
    internal static uint GetStyle(CWnd* wnd)
    {
        Win32Window w = Win32.Get(Hwnd(wnd));
        if (w == null)
        {
            return 0u;
        }
        uint style = w.Visible ? w.Style | 0x10000000u : w.Style & ~0x10000000u;
        return w.Enabled ? style & ~0x08000000u : style | 0x08000000u;
    }

    /// <summary>
    /// The nFlags argument is ignored in this stub, so no frame redraw follows the style change,
    /// unlike MFC's CWnd::ModifyStyle, which calls SetWindowPos with those flags when nFlags is
    /// nonzero.
    /// </summary>
    internal static int ModifyStyle(CWnd* wnd, uint dwRemove, uint dwAdd, uint nFlags)
    {
        Win32Window w = Win32.Get(Hwnd(wnd));
        if (w == null)
        {
            return 0;
        }
        uint style = GetStyle(wnd);
        uint newStyle = (style & ~dwRemove) | dwAdd;
        if (style == newStyle)
        {
            return 0;
        }
        w.Style = newStyle;
        w.Visible = (newStyle & 0x10000000u) != 0;
        w.Enabled = (newStyle & 0x08000000u) == 0;
        return 1;
    }

    internal static void ScreenToClient(CWnd* wnd, tagRECT* lpRect)
    {
        ScreenToClient(Hwnd(wnd), (tagPOINT*)lpRect);
        ScreenToClient(Hwnd(wnd), (tagPOINT*)lpRect + 1);
    }

    /// <summary>
    /// UpdateData: a window object runs its own; a routine's window image runs the registered
    /// DoDataExchange. A failed exchange answers 0 (another MFC exception is reported first), as
    /// CWnd.UpdateData does.
    /// </summary>
    internal static int UpdateData(CWnd* wnd, int bSaveAndValidate)
    {
        CWnd obj = CObject.FromImage((nint)wnd) as CWnd;
        if (obj != null)
        {
            return obj.UpdateData(bSaveAndValidate);
        }
        DataExchangeProc proc;
        if (!s_dataExchange.TryGetValue((nint)wnd, out proc))
        {
            return 1;
        }
        var dx = new CDataExchange(CWnd.FromHandle(Hwnd(wnd)), bSaveAndValidate);
        try
        {
            proc(wnd, (CDataExchange*)dx.m_pThis);
        }
        catch (CUserException)
        {
            return 0;
        }
        catch (CException e)
        {
            AfxMessageBox(e.Message, 0x10);
            return 0;
        }
        return 1;
    }

    internal static int MessageBox(CWnd* wnd, char* lpszText, char* lpszCaption, uint nType)
    {
        return MessageBoxW((HWND__*)Hwnd(wnd), lpszText, lpszCaption, nType);
    }

    internal static void Fail(CDataExchange* pDX)
    {
        ((CDataExchange)CObject.FromImage((nint)pDX)).Fail();
    }

    // ---- dialogs, pages, bars and default handlers ----

    /// <summary>CDialog::OnInitDialog: the controls get the members' values.</summary>
    internal static int OnInitDialog(CDialog* dlg)
    {
        UpdateData((CWnd*)dlg, 0);
        return 1;
    }

    /// <summary>CDialog::OnOK: the members get the controls' values; the dialog ends only if that succeeds.</summary>
    internal static void OnOK(CDialog* dlg)
    {
        if (UpdateData((CWnd*)dlg, 1) != 0)
        {
            Win32.EndDialog(Hwnd(dlg), IDOK);
        }
    }

    /// <summary>The base destructor: the window goes with the object.</summary>
    internal static void Destruct(CDialog* dlg)
    {
        DestroyWindow(Hwnd(dlg));
        *(int*)((nint)dlg + 32) = 0;
    }

    internal static void Destruct(CCtrlView* view)
    {
        Destruct((CDialog*)view);
    }

    internal static void OnOK(CPropertyPage* page)
    {
    }

    /// <summary>CPropertyPage::OnSetActive: the first activation leaves the controls; later ones reload them.</summary>
    internal static int OnSetActive(CPropertyPage* page)
    {
        if (!s_pagesActivated.Add((nint)page))
        {
            UpdateData((CWnd*)page, 0);
        }
        return 1;
    }

    /// <summary>
    /// PreTranslateMessage of CDialog (and of CFormView and CControlBar below) as IsDialogMessage
    /// answers the keys their callers see: Tab moves the focus to the window's next tab stop
    /// (Shift+Tab the previous) and is taken; other keys, Ctrl+Tab among them, are not.
    /// </summary>
    internal static int PreTranslateMessage(CDialog* dlg, tagMSG* pMsg)
    {
        if (pMsg->message != 256 || pMsg->wParam != 9 || GetKeyState(17) < 0)
        {
            return 0;
        }
        SetFocus(Win32.GetNextDlgTabItem(Hwnd(dlg), GetFocus(), GetKeyState(16) < 0 ? 1 : 0));
        return 1;
    }

    internal static int PreTranslateMessage(CWnd* wnd, tagMSG* pMsg)
    {
        return 0;
    }

    internal static int PreTranslateMessage(CFormView* view, tagMSG* pMsg)
    {
        return PreTranslateMessage((CDialog*)view, pMsg);
    }

    internal static int PreTranslateMessage(CControlBar* bar, tagMSG* pMsg)
    {
        return PreTranslateMessage((CDialog*)bar, pMsg);
    }

    /// <summary>The bar's show step: the window is shown (without activation) or hidden.</summary>
    internal static void DelayShow(CControlBar* bar, int bShow)
    {
        // The window is shown or hidden at once in this stub, unlike MFC's CControlBar::DelayShow,
        // which only records the request and applies it when the frame next recalculates its
        // layout at idle time.
        ShowWindow(Hwnd(bar), bShow != 0 ? 4 : 0);
    }

    /// <summary>WM_VKEYTOITEM's default: -1, the list box does its own action.</summary>
    internal static int OnVKeyToItem(CWnd* wnd, uint nKey, CListBox* pListBox, uint nIndex)
    {
        return -1;
    }

    /// <summary>
    /// The body is empty in this stub, and OnKeyDown below is empty as well, unlike MFC's CWnd
    /// handlers, which pass the current message on through Default.
    /// </summary>
    internal static void OnLButtonDown(CWnd* wnd, uint nFlags, CPoint point)
    {
    }

    internal static void OnKeyDown(CWnd* wnd, uint nChar, uint nRepCnt, uint nFlags)
    {
    }

    /// <summary>
    /// Always gives 0 in this stub, unlike MFC's CWnd::Default, which passes the current message to
    /// the window's default procedure and returns that procedure's result.
    /// </summary>
    internal static int Default(CWnd* wnd)
    {
        return 0;
    }

    /// <summary>
    /// Always gives 0 in this stub, and the view is never added to a document, unlike MFC's
    /// CView::OnCreate, which attaches the view to the creation context's current document.
    /// </summary>
    internal static int OnCreate(CView* view, tagCREATESTRUCTW* lpCreateStruct)
    {
        return 0;
    }

    // ---- CString ----

    internal static bool IsEmpty(CString* str)
    {
        return CString.Get(str).Length == 0;
    }

    internal static void Empty(ATL.CSimpleStringT* str)
    {
        CString.Set((CString*)str, "");
    }

    internal static char* GetString(ATL.CSimpleStringT* str)
    {
        if (str->m_pszData == 0)
        {
            Empty(str);
        }
        return (char*)str->m_pszData;
    }

    internal static char* GetString(CString* str)
    {
        return GetString((ATL.CSimpleStringT*)str);
    }

    internal static char* OperatorPCXSTR(ATL.CSimpleStringT* str)
    {
        return GetString(str);
    }

    internal static CString* Assign(CString* str, CString* source)
    {
        CString.Set(str, CString.Get(source));
        return str;
    }

    /// <summary>LoadString: the program's string table is not present, so no string is found and the text stays.</summary>
    internal static int LoadString(CString* str, uint nID)
    {
        return 0;
    }

    internal static int Compare(CString* str, char* psz)
    {
        return Math.Sign(string.CompareOrdinal(CString.Get(str), psz == null ? "" : new string(psz)));
    }

    // ---- CObList (node: next +0, previous +4, data +8) and CPtrList (node: previous +0, next +4, data +8);
    //      both lists: head +4, tail +8, count +12 ----

    private static __POSITION* ListAdd(void* list, void* data, bool atTail, int next, int prev)
    {
        byte* node = (byte*)@new(12u);
        int* head = (int*)((byte*)list + 4);
        int* tail = (int*)((byte*)list + 8);
        *(int*)(node + 8) = (int)(nint)data;
        if (atTail)
        {
            *(int*)(node + prev) = *tail;
            if (*tail != 0)
            {
                *(int*)(*tail + next) = (int)(nint)node;
            }
            else
            {
                *head = (int)(nint)node;
            }
            *tail = (int)(nint)node;
        }
        else
        {
            *(int*)(node + next) = *head;
            if (*head != 0)
            {
                *(int*)(*head + prev) = (int)(nint)node;
            }
            else
            {
                *tail = (int)(nint)node;
            }
            *head = (int)(nint)node;
        }
        (*(int*)((byte*)list + 12))++;
        return (__POSITION*)node;
    }

    private static void ListRemove(void* list, void* position, int next, int prev)
    {
        if (position == null)
        {
            AfxThrowInvalidArgException();
        }
        int after = *(int*)((byte*)position + next);
        int before = *(int*)((byte*)position + prev);
        if (before != 0)
        {
            *(int*)(before + next) = after;
        }
        else
        {
            *(int*)((byte*)list + 4) = after;
        }
        if (after != 0)
        {
            *(int*)(after + prev) = before;
        }
        else
        {
            *(int*)((byte*)list + 8) = before;
        }
        (*(int*)((byte*)list + 12))--;
        delete(position);
    }

    private static void ListRemoveAll(void* list, int next)
    {
        int node = *(int*)((byte*)list + 4);
        while (node != 0)
        {
            int after = *(int*)(node + next);
            delete((void*)node);
            node = after;
        }
        *(int*)((byte*)list + 4) = 0;
        *(int*)((byte*)list + 8) = 0;
        *(int*)((byte*)list + 12) = 0;
    }

    internal static __POSITION* AddTail(CObList* list, CObject* newElement)
    {
        return ListAdd(list, newElement, true, 0, 4);
    }

    internal static void RemoveAll(CObList* list)
    {
        ListRemoveAll(list, 0);
    }

    internal static int GetCount(CPtrList* list)
    {
        return *(int*)((nint)list + 12);
    }

    internal static int IsEmpty(CPtrList* list)
    {
        return GetCount(list) == 0 ? 1 : 0;
    }

    internal static __POSITION* FindIndex(CPtrList* list, int nIndex)
    {
        if (nIndex < 0 || nIndex >= GetCount(list))
        {
            return null;
        }
        int node = *(int*)((nint)list + 4);
        while (nIndex-- > 0)
        {
            node = *(int*)(node + 4);
        }
        return (__POSITION*)node;
    }

    internal static __POSITION* AddTail(CPtrList* list, void* newElement)
    {
        return ListAdd(list, newElement, true, 4, 0);
    }

    internal static __POSITION* AddHead(CPtrList* list, void* newElement)
    {
        return ListAdd(list, newElement, false, 4, 0);
    }

    internal static void* RemoveHead(CPtrList* list)
    {
        int head = *(int*)((nint)list + 4);
        if (head == 0)
        {
            AfxThrowInvalidArgException();
        }
        void* data = (void*)*(int*)(head + 8);
        ListRemove(list, (void*)head, 4, 0);
        return data;
    }

    internal static void RemoveAt(CPtrList* list, __POSITION* position)
    {
        ListRemove(list, position, 4, 0);
    }

    internal static void RemoveAll(CPtrList* list)
    {
        ListRemoveAll(list, 4);
    }

    internal static __POSITION* Find(CPtrList* list, void* searchValue, __POSITION* startAfter)
    {
        int node = startAfter == null ? *(int*)((nint)list + 4) : *(int*)((nint)startAfter + 4);
        while (node != 0 && *(int*)(node + 8) != (int)(nint)searchValue)
        {
            node = *(int*)(node + 4);
        }
        return (__POSITION*)node;
    }

    // ---- GDI wrappers: one image per handle (handle at +4; a CDC also at +8) ----

    private static void* GdiWrapper(int kind, int handle, uint size)
    {
        if (handle == 0)
        {
            return null;
        }
        long key = ((long)kind << 32) | (uint)handle;
        nint image;
        if (!s_gdiWrappers.TryGetValue(key, out image))
        {
            image = (nint)@new(size);
            *(int*)(image + 4) = handle;
            if (kind == 1)
            {
                *(int*)(image + 8) = handle;
            }
            s_gdiWrappers[key] = image;
        }
        return (void*)image;
    }

    internal static CGdiObject* SelectGdiObject(int hDC, void* hObject)
    {
        return (CGdiObject*)GdiWrapper(0, SelectObject(hDC, hObject), 8u);
    }

    internal static int Attach(CDC* dc, int hDC)
    {
        *(int*)((nint)dc + 4) = hDC;
        *(int*)((nint)dc + 8) = hDC;
        return hDC != 0 ? 1 : 0;
    }

    internal static CDC* DCFromHandle(int hDC)
    {
        return (CDC*)GdiWrapper(1, hDC, 16u);
    }

    internal static int Attach(CGdiObject* obj, void* hObject)
    {
        *(int*)((nint)obj + 4) = (int)(nint)hObject;
        return hObject != null ? 1 : 0;
    }

    internal static CFont* FontFromHandle(int hFont)
    {
        return (CFont*)GdiWrapper(0, hFont, 8u);
    }

    internal static CImageList* ImageListFromHandle(int hImageList)
    {
        return (CImageList*)GdiWrapper(2, hImageList, 8u);
    }

    // ---- list view and tab control ----

    /// <summary>An LVITEMW block (mask, iItem, iSubItem, state, stateMask ... lParam at +32) in the arena.</summary>
    private static int* ListItem(int mask, int nItem)
    {
        if (s_listItem == null)
        {
            s_listItem = (int*)@new(60u);
        }
        new Span<int>(s_listItem, 15).Clear();
        s_listItem[0] = mask;
        s_listItem[1] = nItem;
        return s_listItem;
    }

    internal static CListCtrl* GetListCtrl(CListView* view)
    {
        return (CListCtrl*)view;
    }

    internal static int GetItemCount(CListCtrl* listCtrl)
    {
        return SendMessage(Hwnd(listCtrl), LVM_GETITEMCOUNT, 0u, 0);
    }

    internal static int SetItemState(CListCtrl* listCtrl, int nItem, uint nState, uint nMask)
    {
        int* item = ListItem(8, nItem);
        item[3] = (int)nState;
        item[4] = (int)nMask;
        return SendMessage(Hwnd(listCtrl), LVM_SETITEMSTATE, (uint)nItem, (void*)item);
    }

    /// <summary>The element kept in the item's data (LVM_GETITEMW with LVIF_PARAM).</summary>
    internal static CTrcListElement* GetItemData(CListCtrl* listCtrl, int nItem)
    {
        int* item = ListItem(4, nItem);
        SendMessage(Hwnd(listCtrl), LVM_GETITEMW, 0u, (void*)item);
        return (CTrcListElement*)item[8];
    }

    internal static int SetCurSel(CTabCtrl* tabCtrl, int nItem)
    {
        return SendMessage(Hwnd(tabCtrl), TCM_SETCURSEL, (uint)nItem, 0);
    }

    // ---- CDocument (an object runs its own; an image: title +32, path +36, views CPtrList +44,
    //      modified +72), CFrameWnd, CView ----

    private static CDocument DocumentObject(CDocument* doc)
    {
        return CObject.FromImage((nint)doc) as CDocument;
    }

    internal static int IsModified(CDocument* doc)
    {
        CDocument obj = DocumentObject(doc);
        return obj != null ? obj.IsModified() : *(int*)((nint)doc + 72);
    }

    /// <summary>
    /// For a document image, as opposed to a document object, this stub does nothing, unlike MFC's
    /// CDocument::UpdateAllViews, which calls OnUpdate on each view attached to the document.
    /// </summary>
    internal static void UpdateAllViews(CDocument* doc)
    {
        CDocument obj = DocumentObject(doc);
        if (obj != null)
        {
            obj.UpdateAllViews(null);
        }
    }

    internal static void SetTitle(CDocument* doc, char* lpszTitle)
    {
        CDocument obj = DocumentObject(doc);
        if (obj != null)
        {
            obj.SetTitle(new string(lpszTitle));
            return;
        }
        CString.Set((CString*)((nint)doc + 32), new string(lpszTitle));
    }

    /// <summary>
    /// An image document is a trace document (CTraceDoc): saving writes its trace (+216) to its path
    /// in the trace engine's form and clears the modified flag; without a path or when the file
    /// cannot be written the save is cancelled (0), as CDocument.DoFileSave's is.
    /// </summary>
    internal static int DoFileSave(CDocument* doc)
    {
        CDocument obj = DocumentObject(doc);
        if (obj != null)
        {
            return obj.DoFileSave();
        }
        string path = CString.Get((CString*)((nint)doc + 36));
        if (path.Length == 0 || TraceEngine.Write(path, &((CTraceDoc*)doc)->m_trace) == 0)
        {
            return 0;
        }
        *(int*)((nint)doc + 72) = 0;
        return 1;
    }

    internal static void SetPathName(CDocument* doc, char* lpszPathName, int bAddToMRU)
    {
        CDocument obj = DocumentObject(doc);
        if (obj != null)
        {
            obj.SetPathName(new string(lpszPathName), bAddToMRU);
            return;
        }
        CString.Set((CString*)((nint)doc + 36), new string(lpszPathName));
    }

    internal static void RemoveView(CDocument* doc, CView* view)
    {
        CDocument obj = DocumentObject(doc);
        if (obj != null)
        {
            obj.RemoveView((CView)CObject.FromImage((nint)view));
            return;
        }
        __POSITION* position = Find((CPtrList*)((nint)doc + 44), view, null);
        if (position != null)
        {
            RemoveAt((CPtrList*)((nint)doc + 44), position);
        }
        *(int*)((nint)view + 116) = 0;
    }

    /// <summary>Closing the frame destroys its window.</summary>
    internal static void DestroyWindow(CFrameWnd* frame)
    {
        DestroyWindow(Hwnd(frame));
        *(int*)((nint)frame + 32) = 0;
    }

    internal static CView* GetActiveView(CFrameWnd* frame)
    {
        CFrameWnd obj = CObject.FromImage((nint)frame) as CFrameWnd;
        if (obj != null)
        {
            CView view = obj.GetActiveView();
            return view == null ? null : (CView*)view.m_pThis;
        }
        nint image;
        s_activeViews.TryGetValue((nint)frame, out image);
        return (CView*)image;
    }

    /// <summary>No print dialog is shown: preparing always succeeds.</summary>
    internal static int DoPreparePrinting(CView* view, CPrintInfo* pInfo)
    {
        return 1;
    }

    /// <summary>
    /// The body is empty in this stub, unlike MFC's CView::OnFilePrint, which prepares printing and
    /// then runs the print loop over the document's pages.
    /// </summary>
    internal static void OnFilePrint(CView* view)
    {
    }

    // ---- runtime classes (name +0, base +16) and message maps (base +0, name +8) ----

    private static nint ClassImage(string kind, string name, string baseName)
    {
        nint image;
        if (s_classImages.TryGetValue(kind + name, out image))
        {
            return image;
        }
        image = (nint)@new(24u);
        s_classImages[kind + name] = image;
        CString.Set((CString*)(image + (kind == "R" ? 0 : 8)), name);
        string baseOfBase;
        if (baseName == null && s_mfcBases.TryGetValue(name, out baseOfBase))
        {
            baseName = baseOfBase;
        }
        if (baseName != null && !(kind == "M" && baseName == "CObject"))
        {
            *(int*)(image + (kind == "R" ? 16 : 0)) = (int)ClassImage(kind, baseName, null);
        }
        return image;
    }

    private static CRuntimeClass* RuntimeClassOf(string name)
    {
        return (CRuntimeClass*)ClassImage("R", name, null);
    }

    private static AFX_MSGMAP* MessageMap(string name, string baseName)
    {
        return (AFX_MSGMAP*)ClassImage("M", name, baseName);
    }

    internal static CRuntimeClass* GetPropertyPageRuntimeClass()
    {
        return RuntimeClassOf("CPropertyPage");
    }

    internal static CRuntimeClass* GetPropertySheetRuntimeClass()
    {
        return RuntimeClassOf("CPropertySheet");
    }

    internal static CRuntimeClass* GetDocumentRuntimeClass()
    {
        return RuntimeClassOf("CDocument");
    }

    internal static CRuntimeClass* GetMDIChildWndRuntimeClass()
    {
        return RuntimeClassOf("CMDIChildWnd");
    }

    internal static CRuntimeClass* GetFormViewRuntimeClass()
    {
        return RuntimeClassOf("CFormView");
    }

    internal static CRuntimeClass* GetListViewRuntimeClass()
    {
        return RuntimeClassOf("CListView");
    }

    internal static AFX_MSGMAP* GetAboutDlgMessageMap()
    {
        return MessageMap("CAboutDlg", "CDialog");
    }

    internal static AFX_MSGMAP* GetAnalysisPageMessageMap()
    {
        return MessageMap("CAnalysisPage", "CPropertyPage");
    }

    internal static AFX_MSGMAP* GetAnalysisProgressMessageMap()
    {
        return MessageMap("CAnalysisProgress", "CDialog");
    }

    internal static AFX_MSGMAP* GetAuto1BiAdvancedPageMessageMap()
    {
        return MessageMap("CAuto1BiAdvancedPage", "CPropertyPage");
    }

    internal static AFX_MSGMAP* GetAuto1BiDirDialogMessageMap()
    {
        return MessageMap("CAuto1BiDirDialog", "CPropertySheet");
    }

    internal static AFX_MSGMAP* GetAuto1BiExceptPageMessageMap()
    {
        return MessageMap("CAuto1BiExceptPage", "CPropertyPage");
    }

    internal static AFX_MSGMAP* GetAuto1BiGeneralPageMessageMap()
    {
        return MessageMap("CAuto1BiGeneralPage", "CPropertyPage");
    }

    internal static AFX_MSGMAP* GetAuto1BiTemplatePageMessageMap()
    {
        return MessageMap("CAuto1BiTemplatePage", "CPropertyPage");
    }

    internal static AFX_MSGMAP* GetBatchPrintPageMessageMap()
    {
        return MessageMap("CBatchPrintPage", "CPropertyPage");
    }

    internal static AFX_MSGMAP* GetBiDirPrintPageMessageMap()
    {
        return MessageMap("CBiDirPrintPage", "CPropertyPage");
    }

    internal static AFX_MSGMAP* GetBiDirPrintSpecMessageMap()
    {
        return MessageMap("CBiDirPrintSpec", "CDialog");
    }

    internal static AFX_MSGMAP* GetDialogBatchTraceProcMessageMap()
    {
        return MessageMap("CDialogBatchTraceProc", "CDialog");
    }

    internal static AFX_MSGMAP* GetDlgApplyFASTemplateMessageMap()
    {
        return MessageMap("CDlgApplyFASTemplate", "CDialog");
    }

    internal static AFX_MSGMAP* GetDlgGenProgressMessageMap()
    {
        return MessageMap("CDlgGenProgress", "CDialog");
    }

    internal static AFX_MSGMAP* gjd()
    {
        return MessageMap("CDlgUpgrade", "CDialog");
    }

    internal static AFX_MSGMAP* GetEditEventMessageMap()
    {
        return MessageMap("CEditEvent", "CDialog");
    }

    internal static AFX_MSGMAP* GetEventWindowMessageMap()
    {
        return MessageMap("CEventWindow", "CDialogBar");
    }

    internal static AFX_MSGMAP* GetExceptionDlgMessageMap()
    {
        return MessageMap("CExceptionDlg", "CDialog");
    }

    internal static AFX_MSGMAP* GetPowerMeterFrameMessageMap()
    {
        return MessageMap("CPowerMeterFrame", "CMDIChildWnd");
    }

    internal static AFX_MSGMAP* GetPowerMeterViewMessageMap()
    {
        return MessageMap("CPowerMeterView", "CFormView");
    }

    internal static AFX_MSGMAP* GetPreferenceDisplayMessageMap()
    {
        return MessageMap("CPreferenceDisplay", "CPropertyPage");
    }

    internal static AFX_MSGMAP* GetPreferenceLanguageMessageMap()
    {
        return MessageMap("CPreferenceLanguage", "CPropertyPage");
    }

    internal static AFX_MSGMAP* GetPreferenceP6PMTMessageMap()
    {
        return MessageMap("CPreferenceP6PMT", "CPropertyPage");
    }

    internal static AFX_MSGMAP* GetPreferencesAnalysisMessageMap()
    {
        return MessageMap("CPreferencesAnalysis", "CPropertyPage");
    }

    internal static AFX_MSGMAP* GetPreferencesDialogMessageMap()
    {
        return MessageMap("CPreferencesDialog", "CPropertySheet");
    }

    internal static AFX_MSGMAP* GetPreferencesTimeDateMessageMap()
    {
        return MessageMap("CPreferencesTimeDate", "CPropertyPage");
    }

    internal static AFX_MSGMAP* GetPreferencesUnitsMessageMap()
    {
        return MessageMap("CPreferencesUnits", "CPropertyPage");
    }

    internal static AFX_MSGMAP* GetPrintViewPageMessageMap()
    {
        return MessageMap("CPrintViewPage", "CPropertyPage");
    }

    internal static AFX_MSGMAP* GetPrintWhatDlgMessageMap()
    {
        return MessageMap("CPrintWhatDlg", "CDialog");
    }

    internal static AFX_MSGMAP* huy()
    {
        return MessageMap("CPurchaseDlg", "CDialog");
    }

    internal static AFX_MSGMAP* GetTraceDocMessageMap()
    {
        return MessageMap("CTraceDoc", "CDocument");
    }

    internal static AFX_MSGMAP* GetTraceFrameMessageMap()
    {
        return MessageMap("CTraceFrame", "CMDIChildWnd");
    }

    internal static AFX_MSGMAP* GetTraceGraphMessageMap()
    {
        return MessageMap("CTraceGraph", "CTraceGraphBase");
    }

    internal static AFX_MSGMAP* GetTraceListViewMessageMap()
    {
        return MessageMap("CTraceListView", "CListView");
    }

    internal static AFX_MSGMAP* GetTraceViewMessageMap()
    {
        return MessageMap("CTraceView", "CFormView");
    }
}
