/*
 * Wraps MFC dialog, list box, GDI and Win32 calls as static functions that take the object as self
 * and reach its fields through fixed byte offsets. Dialog and property-page classes move their
 * fields to and from controls in DoDataExchange, with each numeric field range-checked by a DDV_
 * call. The analysis page drives its event list box through thin LB_ message wrappers. Window
 * wrappers read the window handle from offset 32, and the drawing wrappers read the context handle
 * from offset 4. Trace-document helpers forward to functions on the object at offset 216, and some
 * of them turn the no-result value -1.23456e+31 into defaults.
 */
using System;
using Microsoft.VisualC;
using System.Runtime.InteropServices;

internal partial class Module1 {
    /// <summary>
    /// Calls the CWnd DoDataExchange first, then binds seven string fields, four bytes apart from
    /// offset 148 to 172, to their controls; the save flag inside pDX decides which way each value
    /// moves.
    /// </summary>
    internal static unsafe void DoDataExchange(CAboutDlg* self, CDataExchange* pDX) {
        DoDataExchange((CWnd*)self, pDX);
        DDX_Text(pDX, 1011, (CString*)((nint)self + 148));
        DDX_Text(pDX, 1012, (CString*)((nint)self + 152));
        DDX_Text(pDX, 1013, (CString*)((nint)self + 156));
        DDX_Text(pDX, 1304, (CString*)((nint)self + 160));
        DDX_Text(pDX, 1305, (CString*)((nint)self + 164));
        DDX_Text(pDX, 1306, (CString*)((nint)self + 168));
        DDX_Text(pDX, 1403, (CString*)((nint)self + 172));
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(CAboutDlg* self) {
        return GetAboutDlgMessageMap();
    }

    /// <summary>
    /// Narrows the template ID to 16 bits before calling the ushort overload, so an ID above 65535
    /// loses its high bits; for example, 65537 becomes 1.
    /// </summary>
    internal static unsafe int Create(CDialog* self, uint nIDTemplate, CWnd* pParentWnd) {
        return Create(self, (ushort)nIDTemplate, pParentWnd);
    }

    /// <summary>
    /// Enable and Disable differ only in the flag passed to EnableWindow with the handle read from
    /// offset 32: 1 enables the window and 0 disables it.
    /// </summary>
    internal static unsafe void Enable(CWnd* self) {
        EnableWindow(*(int*)((nint)self + 32), 1);
    }

    internal static unsafe void Disable(CWnd* self) {
        EnableWindow(*(int*)((nint)self + 32), 0);
    }

    internal static unsafe void Dump(CObject* self, CDumpContext* dc) {
    }

    internal static unsafe void AssertValid(CObject* self) {
    }

    internal static unsafe void Serialize(CObject* self, CArchive* ar) {
    }

    /// <summary>
    /// This base exchange is empty, so the derived exchanges that call it first add nothing before
    /// their own bindings.
    /// </summary>
    internal static unsafe void DoDataExchange(CWnd* self, CDataExchange* pDX) {
    }

    internal static unsafe void OperatorDelete(void* p) {
        delete(p);
    }

    /// <summary>
    /// Binds six control members, 116 bytes apart from offset 188, with DDX_Control, which attaches
    /// each member to its dialog control. The list box at offset 768 is the one that HasSelection,
    /// SelectEvent and the key handler use. Eight string fields follow.
    /// </summary>
    internal static unsafe void DoDataExchange(CAnalysisPage* self, CDataExchange* pDX) {
        DoDataExchange((CWnd*)self, pDX);
        DDX_Control(pDX, 1166, (CWnd*)((nint)self + 188));
        DDX_Control(pDX, 1092, (CWnd*)((nint)self + 304));
        DDX_Control(pDX, 1167, (CWnd*)((nint)self + 420));
        DDX_Control(pDX, 1165, (CWnd*)((nint)self + 536));
        DDX_Control(pDX, 1112, (CWnd*)((nint)self + 652));
        DDX_Control(pDX, 1109, (CWnd*)((nint)self + 768));
        DDX_Text(pDX, 1100, (CString*)((nint)self + 912));
        DDX_Text(pDX, 1163, (CString*)((nint)self + 916));
        DDX_Text(pDX, 1098, (CString*)((nint)self + 920));
        DDX_Text(pDX, 1164, (CString*)((nint)self + 924));
        DDX_Text(pDX, 1099, (CString*)((nint)self + 928));
        DDX_Text(pDX, 1162, (CString*)((nint)self + 932));
        DDX_Text(pDX, 1141, (CString*)((nint)self + 936));
        DDX_Text(pDX, 1102, (CString*)((nint)self + 952));
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(CAnalysisPage* self) {
        return GetAnalysisPageMessageMap();
    }

    internal static unsafe void fxx(CAnalysisPage* self) {
    }

    internal static unsafe void fxy(CAnalysisPage* self) {
    }

    /// <summary>
    /// Tearing down the typed list goes through the base class, which empties the underlying
    /// CObList with RemoveAll.
    /// </summary>
    internal static unsafe void Destruct(CTrcElementPtrList* self) {
        Destruct((CTrcElementPtrListBase*)self);
    }

    internal static unsafe void Destruct(CTrcElementPtrListBase* self) {
        RemoveAll((CObList*)self);
    }

    internal static unsafe void fyg(CAnalysisPage* self) {
    }

    internal static unsafe void fyh(CAnalysisPage* self) {
    }

    internal static int fyl() {
        return 1;
    }

    internal static unsafe int PreTranslateMessage(CAnalysisPage* self, tagMSG* pMsg) {
        return PreTranslateMessage((CDialog*)self, pMsg);
    }

    internal static unsafe void fyn(CAnalysisPage* self, int bAttach) {
    }

    internal static unsafe int fyo(CAnalysisPage* self, CPoint point) {
        return 0;
    }

    /// <summary>
    /// LB_GETCURSEL gives -1 when no item is selected, so any other value, including 0 for the
    /// first item, counts as a selection and yields 1.
    /// </summary>
    internal static unsafe int HasSelection(CAnalysisPage* self) {
        int result;
        int selection = GetCurSel((CListBox*)((nint)self + 768));
        int hasSelection;
        if (selection != -1) {
            hasSelection = 1;
        }
        else {
            hasSelection = 0;
        }

        result = hasSelection;
        return result;
    }

    internal static unsafe void fyr(CAnalysisPage* self, int nNewCurrent) {
    }

    /// <summary>
    /// nEvent is held at offset 156 only while Refresh runs, and reset to 0 afterwards, so Refresh sees it
    /// only during this call.
    /// </summary>
    internal static unsafe void RefreshAndSelect(CAnalysisPage* self, int nEvent) {
        CTraceDoc* document = (CTraceDoc*)(GetDocument((CView*)*(int*)((nint)self + 164)));
        *(int*)((nint)self + 156) = nEvent;
        Refresh(self, 3);
        *(int*)((nint)self + 156) = 0;
    }

    internal static unsafe void OnMeasureItem(CAnalysisPage* self, int nIDCtl, tagMEASUREITEMSTRUCT* lpMeasureItemStruct) {
        // itemData, the 32-bit value at offset 20 of MEASUREITEMSTRUCT, holds a pointer, and the
        // code treats the address 8 bytes before it as the _lbentry whose flag at offset 200 it
        // reads.
        _lbentry* entry = (_lbentry*)(*(int*)((nint)lpMeasureItemStruct + 20));
        entry = (_lbentry*)((nint)entry - 8);
        // itemHeight at offset 16 comes from the int at offset 172 of the page: twice that value
        // plus 4 when the entry flag is nonzero, and the value plus 4 otherwise. For example, 13
        // gives 30 or 17.
        if (*(ushort*)((nint)entry + 200) != 0) {
            *(int*)((nint)lpMeasureItemStruct + 16) = *(int*)((nint)self + 172) * 2 + 4;
        }
        else {
            *(int*)((nint)lpMeasureItemStruct + 16) = *(int*)((nint)self + 172) + 4;
        }
    }

    /// <summary>
    /// A double click on the event list goes straight to EditEvent.
    /// </summary>
    internal static unsafe void OnDblclkEventList(CAnalysisPage* self) {
        EditEvent(self);
    }

    /// <summary>
    /// Virtual-key codes 45 and 46 are Insert and Delete. Insert calls InsertEvent and Delete calls
    /// DeleteEvent. Every key, these two included, is then passed to the CWnd handler, and its
    /// return value goes back to the list box.
    /// </summary>
    internal static unsafe int OnVKeyToItem(CAnalysisPage* self, uint nKey, CListBox* pListBox, uint nIndex) {
        uint key = nKey;
        switch (key) {
            case 45:
                InsertEvent(self);
                break;

            case 46:
                DeleteEvent(self);
                break;

        }

        return OnVKeyToItem((CWnd*)self, nKey, pListBox, nIndex);
    }

    /// <summary>
    /// nEvent is 1-based: it is clamped into 1..count and then turned into the 0-based index that
    /// SetCurSel expects. With 10 items, 0 becomes index 0, 15 becomes index 9 and 4 becomes index
    /// 3.
    /// </summary>
    internal static unsafe void SelectEvent(CAnalysisPage* self, int nEvent) {
        int count = GetCount((CListBox*)((nint)self + 768));
        // An empty list, or the -1 error value, leaves the selection as it is and skips the change
        // handler.
        if (count == -1 || count <= 0) {
        }
        else {
            int lowerBound;
            if (nEvent > 1) {
                lowerBound = nEvent;
            }
            else {
                lowerBound = 1;
            }

            nEvent = lowerBound;
            int upperBound;
            if (nEvent < count) {
                upperBound = nEvent;
            }
            else {
                upperBound = count;
            }

            nEvent = upperBound;
            SetCurSel((CListBox*)((nint)self + 768), nEvent - 1);
            // LB_SETCURSEL sends no selection-change notification, so the handler is called
            // directly, as if the user had picked the item.
            OnSelchangeEventList(self);
        }

    }

    internal static unsafe __POSITION* AddTail(CTrcElementPtrList* self, CTrcListElement* newElement) {
        return AddTail((CObList*)self, (CObject*)newElement);
    }

    /// <summary>
    /// The drawing wrappers here read the device context handle from offset 4 of the CDC.
    /// </summary>
    internal static unsafe void DrawFocusRect(CDC* self, tagRECT* lpRect) {
        DrawFocusRect(*(int*)((nint)self + 4), lpRect);
    }

    /// <summary>
    /// The source goes through GetSafeHdc, so a null pSrcDC becomes a null handle instead of a read
    /// through null.
    /// </summary>
    internal static unsafe int BitBlt(CDC* self, int x, int y, int nWidth, int nHeight, CDC* pSrcDC, int xSrc, int ySrc, uint dwRop) {
        return BitBlt(*(int*)((nint)self + 4), x, y, nWidth, nHeight, GetSafeHdc(pSrcDC), xSrc, ySrc, dwRop);
    }

    /// <summary>
    /// Null in gives a null handle; otherwise the handle stored at offset 4 of the GDI object is
    /// returned.
    /// </summary>
    internal static unsafe void* GetSafeHandle(CGdiObject* self) {
        int handleValue;
        if (self == null) {
            handleValue = 0;
        }
        else {
            handleValue = *(int*)((nint)self + 4);
        }

        return (void*)handleValue;
    }

    /// <summary>
    /// The bitmap goes through GetSafeHandle, so a null bitmap selects a null handle. Whatever
    /// SelectGdiObject returns is handed back cast to CBitmap*.
    /// </summary>
    internal static unsafe CBitmap* SelectObject(CDC* self, CBitmap* pBitmap) {
        return (CBitmap*)(SelectGdiObject(*(int*)((nint)self + 4), GetSafeHandle((CGdiObject*)pBitmap)));
    }

    /// <summary>
    /// Same rule as GetSafeHandle: null in, null handle out, so BitBlt from a null source gets a null source
    /// context.
    /// </summary>
    internal static unsafe HDC__* GetSafeHdc(CDC* self) {
        int handleValue;
        if (self == null) {
            handleValue = 0;
        }
        else {
            handleValue = *(int*)((nint)self + 4);
        }

        return (HDC__*)handleValue;
    }

    /// <summary>
    /// A null pDC makes CreateCompatibleDC build a memory context compatible with the screen. The
    /// new handle is attached to self, and the result of Attach is returned.
    /// </summary>
    internal static unsafe int CreateCompatibleDC(CDC* self, CDC* pDC) {
        return Attach(self, CreateCompatibleDC(GetSafeHdc(pDC)));
    }

    /// <summary>
    /// Gives pDC's handle at offset 4 back for the window handle at offset 32, pairing with GetDC
    /// on the same window.
    /// </summary>
    internal static unsafe int ReleaseDC(CWnd* self, CDC* pDC) {
        return ReleaseDC(*(int*)((nint)self + 32), *(int*)((nint)pDC + 4));
    }

    /// <summary>
    /// The font created from lpLogFont is attached to self, and the int returned is the result of
    /// Attach.
    /// </summary>
    internal static unsafe int CreateFontIndirect(CFont* self, tagLOGFONTW* lpLogFont) {
        return Attach((CGdiObject*)self, (void*)(CreateFontIndirectW(lpLogFont)));
    }

    internal static unsafe void* OperatorNew(uint nSize) {
        return @new(nSize);
    }

    internal static unsafe int GetTextMetrics(HDC__* hdc, tagTEXTMETRICW* lptm) {
        return GetTextMetricsW(hdc, lptm);
    }

    /// <summary>
    /// Reads the handle at offset 8 of the CDC, not the offset 4 that the drawing wrappers use.
    /// </summary>
    internal static unsafe int GetTextMetrics(CDC* self, tagTEXTMETRICW* lpMetrics) {
        return GetTextMetrics((HDC__*)*(int*)((nint)self + 8), lpMetrics);
    }

    internal static unsafe int GetTextMetricsW(CDC* self, tagTEXTMETRICW* lpMetrics) {
        return GetTextMetrics(self, lpMetrics);
    }

    /// <summary>
    /// A context got here must be given back with ReleaseDC on the same window.
    /// </summary>
    internal static unsafe CDC* GetDC(CWnd* self) {
        // DCFromHandle wraps the raw handle from the Win32 GetDC in a CDC.
        return DCFromHandle(GetDC(*(int*)((nint)self + 32)));
    }

    internal static unsafe int SendMessage(CWnd* self, uint message, uint wParam, int lParam) {
        return SendMessage(*(int*)((nint)self + 32), message, wParam, lParam);
    }

    internal static unsafe int SendMessageW(CWnd* self, uint message, uint wParam, int lParam) {
        return SendMessage(self, message, wParam, lParam);
    }

    /// <summary>
    /// The resource module is found by ID with resource type 2, the Win32 bitmap type, and the
    /// loaded bitmap handle is attached to self.
    /// </summary>
    internal static unsafe int LoadBitmap(CBitmap* self, uint nIDResource) {
        return Attach((CGdiObject*)self, (void*)(LoadBitmapW(AfxFindResourceHandle((ushort)nIDResource, 2), (ushort)nIDResource)));
    }

    /// <summary>
    /// The list box wrappers each send to the handle at offset 32 of the control and return the
    /// SendMessage result unchanged, so LB_ERR comes back as -1.
    /// </summary>
    internal static unsafe int GetCurSel(CListBox* self) {
        return SendMessage(*(int*)((nint)self + 32), LB_GETCURSEL, 0u, 0);
    }

    internal static unsafe int SetCurSel(CListBox* self, int nSelect) {
        return SendMessage(*(int*)((nint)self + 32), LB_SETCURSEL, (uint)nSelect, 0);
    }

    /// <summary>
    /// dwItemData goes through an int cast as lParam, so values above int.MaxValue keep their bits
    /// and come back the same through the uint cast in GetItemData.
    /// </summary>
    internal static unsafe int SetItemData(CListBox* self, int nIndex, uint dwItemData) {
        return SendMessage(*(int*)((nint)self + 32), LB_SETITEMDATA, (uint)nIndex, (int)dwItemData);
    }

    /// <summary>
    /// The string pointer is passed as lParam, and LB_ADDSTRING returns the index of the new item.
    /// </summary>
    internal static unsafe int AddString(CListBox* self, char* lpszItem) {
        return SendMessage(*(int*)((nint)self + 32), LB_ADDSTRING, 0u, lpszItem);
    }

    internal static unsafe void ResetContent(CListBox* self) {
        SendMessage(*(int*)((nint)self + 32), LB_RESETCONTENT, 0u, 0);
    }

    internal static unsafe uint GetItemData(CListBox* self, int nIndex) {
        return (uint)(SendMessage(*(int*)((nint)self + 32), LB_GETITEMDATA, (uint)nIndex, 0));
    }

    /// <summary>
    /// The window message wrappers in this file end here, in the Win32 SendMessageW.
    /// </summary>
    internal static unsafe int SendMessage(HWND__* hWnd, uint Msg, uint wParam, int lParam) {
        return SendMessageW(hWnd, Msg, wParam, lParam);
    }

    internal static unsafe int GetCount(CListBox* self) {
        return SendMessage(*(int*)((nint)self + 32), LB_GETCOUNT, 0u, 0);
    }

    /// <summary>
    /// CRect and tagRECT share the same four-int layout, so the pointer is reused as it is.
    /// </summary>
    internal static unsafe tagRECT* OperatorLPRECT(CRect* self) {
        return (tagRECT*)self;
    }

    internal static unsafe void GetWindowRect(CWnd* self, tagRECT* lpRect) {
        GetWindowRect(*(int*)((nint)self + 32), lpRect);
    }

    /// <summary>
    /// Zeroes left, top, right and bottom at offsets 0, 4, 8 and 12, then returns self for
    /// chaining.
    /// </summary>
    internal static unsafe CRect* Construct(CRect* self) {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
        return self;
    }

    /// <summary>
    /// Returns the document pointer held at offset 116 of the view.
    /// </summary>
    internal static unsafe CDocument* GetDocument(CView* self) {
        return (CDocument*)(*(int*)((nint)self + 116));
    }

    internal static unsafe CObject* Construct(CObject* self) {
        return self;
    }

    internal static unsafe void Destruct(CObject* self) {
    }

    internal static unsafe void DoDataExchange(CAnalysisProgress* self, CDataExchange* pDX) {
        DoDataExchange((CWnd*)self, pDX);
        DDX_Control(pDX, 1156, (CWnd*)((nint)self + 148));
        DDX_Text(pDX, 1157, (CString*)((nint)self + 264));
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(CAnalysisProgress* self) {
        return GetAnalysisProgressMessageMap();
    }

    /// <summary>
    /// Like the other page getters here, this returns the base property page runtime class; the
    /// dialog getter returns the property sheet class instead.
    /// </summary>
    internal static unsafe CRuntimeClass* GetAuto1BiAdvancedPageRuntimeClass() {
        return GetPropertyPageRuntimeClass();
    }

    /// <summary>
    /// Each DDV_ call directly follows the DDX_ it checks, so when a saved value fails its range,
    /// MFC puts focus back on that control. Here the float at offset 184 must lie in 0..200 and the
    /// one at 188 in 0..1e8.
    /// </summary>
    internal static unsafe void DoDataExchange(CAuto1BiAdvancedPage* self, CDataExchange* pDX) {
        DoDataExchange((CWnd*)self, pDX);
        DDX_Check(pDX, 1136, (int*)((nint)self + 168));
        DDX_Check(pDX, 1135, (int*)((nint)self + 172));
        // DDX_Radio stores the index of the checked button in the group that starts at 1134; the
        // group at 1133 at the end works the same way.
        DDX_Radio(pDX, 1134, (int*)((nint)self + 176));
        DDX_Check(pDX, 1210, (int*)((nint)self + 180));
        DDX_Text(pDX, 1214, (float*)((nint)self + 184));
        DDV_MinMaxFloat(pDX, (float*)((nint)self + 184), 0f, 200f);
        DDX_Text(pDX, 1215, (float*)((nint)self + 188));
        DDV_MinMaxFloat(pDX, (float*)((nint)self + 188), 0f, 1e+08f);
        DDX_Radio(pDX, 1133, (int*)((nint)self + 192));
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(CAuto1BiAdvancedPage* self) {
        return GetAuto1BiAdvancedPageMessageMap();
    }

    internal static unsafe void SetCheck(CButton* self, int nCheck) {
        SendMessage(*(int*)((nint)self + 32), BM_SETCHECK, (uint)nCheck, 0);
    }

    internal static unsafe CRuntimeClass* GetAuto1BiDirDialogRuntimeClass() {
        return GetPropertySheetRuntimeClass();
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(CAuto1BiDirDialog* self) {
        return GetAuto1BiDirDialogMessageMap();
    }

    internal static unsafe CRuntimeClass* GetAuto1BiExceptPageRuntimeClass() {
        return GetPropertyPageRuntimeClass();
    }

    /// <summary>
    /// Mostly checkbox ints four bytes apart. The double fields fall on multiples of 8, so offsets
    /// 228 and 244 are skipped. Each double is range-checked right after its DDX_Text, with five of
    /// the nine in 0..100.
    /// </summary>
    internal static unsafe void DoDataExchange(CAuto1BiExceptPage* self, CDataExchange* pDX) {
        DoDataExchange((CWnd*)self, pDX);
        DDX_Check(pDX, 1134, (int*)((nint)self + 168));
        DDX_Check(pDX, 1135, (int*)((nint)self + 172));
        DDX_Check(pDX, 1136, (int*)((nint)self + 176));
        DDX_Check(pDX, 1137, (int*)((nint)self + 180));
        DDX_Check(pDX, 1138, (int*)((nint)self + 184));
        DDX_Check(pDX, 1139, (int*)((nint)self + 188));
        DDX_Check(pDX, 1140, (int*)((nint)self + 192));
        DDX_Check(pDX, 1141, (int*)((nint)self + 196));
        DDX_Check(pDX, 1142, (int*)((nint)self + 200));
        DDX_Check(pDX, 1143, (int*)((nint)self + 204));
        DDX_Check(pDX, 1144, (int*)((nint)self + 208));
        DDX_Check(pDX, 1145, (int*)((nint)self + 212));
        DDX_Check(pDX, 1148, (int*)((nint)self + 216));
        DDX_Check(pDX, 1147, (int*)((nint)self + 220));
        DDX_Check(pDX, 1152, (int*)((nint)self + 224));
        DDX_Text(pDX, 1311, (double*)((nint)self + 232));
        DDV_MinMaxDouble(pDX, (double*)((nint)self + 232), 0d, 100d);
        DDX_Check(pDX, 1153, (int*)((nint)self + 240));
        DDX_Text(pDX, 1312, (double*)((nint)self + 248));
        DDV_MinMaxDouble(pDX, (double*)((nint)self + 248), 0d, 100d);
        DDX_Check(pDX, 1154, (int*)((nint)self + 256));
        DDX_Text(pDX, 1313, (double*)((nint)self + 264));
        DDV_MinMaxDouble(pDX, (double*)((nint)self + 264), 0d, 100d);
        DDX_Check(pDX, 1156, (int*)((nint)self + 272));
        DDX_Text(pDX, 1315, (double*)((nint)self + 280));
        DDV_MinMaxDouble(pDX, (double*)((nint)self + 280), 0d, 100d);
        DDX_Text(pDX, 1317, (double*)((nint)self + 288));
        DDV_MinMaxDouble(pDX, (double*)((nint)self + 288), 0d, 100000d);
        DDX_Check(pDX, 1157, (int*)((nint)self + 296));
        DDX_Text(pDX, 1316, (double*)((nint)self + 304));
        DDV_MinMaxDouble(pDX, (double*)((nint)self + 304), 0d, 100d);
        DDX_Check(pDX, 1158, (int*)((nint)self + 312));
        DDX_Text(pDX, 1319, (int*)((nint)self + 316));
        // DDV_MinMaxInt gets the int by value, read after DDX_Text has stored the parsed text, so
        // it sees the value just saved; here the range is 0..999.
        DDV_MinMaxInt(pDX, *(int*)((nint)self + 316), 0, 999);
        DDX_Check(pDX, 1326, (int*)((nint)self + 320));
        DDX_Check(pDX, 1159, (int*)((nint)self + 324));
        DDX_Check(pDX, 1340, (int*)((nint)self + 328));
        DDX_Check(pDX, 1339, (int*)((nint)self + 332));
        DDX_Check(pDX, 1162, (int*)((nint)self + 336));
        DDX_Text(pDX, 1320, (double*)((nint)self + 344));
        DDV_MinMaxDouble(pDX, (double*)((nint)self + 344), -999d, 999d);
        DDX_Text(pDX, 1321, (double*)((nint)self + 352));
        DDV_MinMaxDouble(pDX, (double*)((nint)self + 352), -999d, 999d);
        DDX_Check(pDX, 1160, (int*)((nint)self + 360));
        DDX_Check(pDX, 1161, (int*)((nint)self + 364));
        DDX_Check(pDX, 1322, (int*)((nint)self + 368));
        DDX_Check(pDX, 1155, (int*)((nint)self + 372));
        DDX_Text(pDX, 1314, (double*)((nint)self + 376));
        DDV_MinMaxDouble(pDX, (double*)((nint)self + 376), 0d, 10d);
        DDX_Check(pDX, 1163, (int*)((nint)self + 384));
        DDX_Text(pDX, 1335, (int*)((nint)self + 388));
        DDV_MinMaxInt(pDX, *(int*)((nint)self + 388), 0, 1000000);
        DDX_Check(pDX, 1327, (int*)((nint)self + 392));
        DDX_Check(pDX, 1391, (int*)((nint)self + 396));
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(CAuto1BiExceptPage* self) {
        return GetAuto1BiExceptPageMessageMap();
    }

    /// <summary>
    /// The four handlers differ only in the set number, 0 to 3, passed to SetExceptionSet.
    /// </summary>
    internal static unsafe void OnExceptionSet0(CAuto1BiExceptPage* self) {
        SetExceptionSet(self, 0);
    }

    internal static unsafe void OnExceptionSet1(CAuto1BiExceptPage* self) {
        SetExceptionSet(self, 1);
    }

    internal static unsafe void OnExceptionSet2(CAuto1BiExceptPage* self) {
        SetExceptionSet(self, 2);
    }

    internal static unsafe void OnExceptionSet3(CAuto1BiExceptPage* self) {
        SetExceptionSet(self, 3);
    }

    /// <summary>
    /// Equal only when Compare returns 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OperatorEquals(CString* str1, CString* str2) {
        int isEqual;
        if (Compare(str1, GetString((CStringT*)str2)) == 0) {
            isEqual = 1;
        }
        else {
            isEqual = 0;
        }

        return isEqual != 0;
    }

    internal static unsafe int GetCheck(CButton* self) {
        return SendMessage(*(int*)((nint)self + 32), BM_GETCHECK, 0u, 0);
    }

    internal static unsafe CRuntimeClass* GetAuto1BiGeneralPageRuntimeClass() {
        return GetPropertyPageRuntimeClass();
    }

    /// <summary>
    /// The int at offset 196 must lie in 1..999 and the float at 200 in 0.001..99. The doubles at
    /// 208 and 216 take 0..5, the one at 240 takes 0..6 and the one at 248 takes 0..4.
    /// </summary>
    internal static unsafe void DoDataExchange(CAuto1BiGeneralPage* self, CDataExchange* pDX) {
        DoDataExchange((CWnd*)self, pDX);
        DDX_Check(pDX, 1134, (int*)((nint)self + 172));
        DDX_Check(pDX, 1135, (int*)((nint)self + 176));
        DDX_Check(pDX, 1494, (int*)((nint)self + 180));
        DDX_Check(pDX, 1137, (int*)((nint)self + 184));
        DDX_Text(pDX, 1354, (CString*)((nint)self + 188));
        DDX_Text(pDX, 1268, (CString*)((nint)self + 192));
        DDX_Text(pDX, 1374, (int*)((nint)self + 196));
        DDV_MinMaxInt(pDX, *(int*)((nint)self + 196), 1, 999);
        DDX_Text(pDX, 1269, (float*)((nint)self + 200));
        DDV_MinMaxFloat(pDX, (float*)((nint)self + 200), 0.001f, 99f);
        DDX_Text(pDX, 1503, (double*)((nint)self + 208));
        DDV_MinMaxDouble(pDX, (double*)((nint)self + 208), 0d, 5d);
        DDX_Text(pDX, 1504, (double*)((nint)self + 216));
        DDV_MinMaxDouble(pDX, (double*)((nint)self + 216), 0d, 5d);
        DDX_Text(pDX, 1370, (CString*)((nint)self + 224));
        DDX_Text(pDX, 1371, (CString*)((nint)self + 228));
        DDX_Text(pDX, 1372, (CString*)((nint)self + 232));
        DDX_Text(pDX, 1299, (double*)((nint)self + 240));
        DDV_MinMaxDouble(pDX, (double*)((nint)self + 240), 0d, 6d);
        DDX_Text(pDX, 1300, (double*)((nint)self + 248));
        DDV_MinMaxDouble(pDX, (double*)((nint)self + 248), 0d, 4d);
        DDX_Text(pDX, 1280, (CString*)((nint)self + 256));
        DDX_Text(pDX, 1281, (CString*)((nint)self + 260));
        DDX_Text(pDX, 1282, (CString*)((nint)self + 264));
        DDX_Text(pDX, 1283, (CString*)((nint)self + 268));
        DDX_Check(pDX, 1516, (int*)((nint)self + 272));
        // The filename checks on the text at offset 188 run only when the flag at offset 168 is 0;
        // OnInitDialog uses the same flag to hand control 1354 to ShowWindow with 0.
        if (*(int*)((nint)self + 168) == 0) {
            DDV_FilenameConv(pDX, (CString*)((nint)self + 188));
            DDV_FilenameConv2(pDX, (CString*)((nint)self + 188));
        }
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(CAuto1BiGeneralPage* self) {
        return GetAuto1BiGeneralPageMessageMap();
    }

    /// <summary>
    /// The base OnInitDialog runs first so the controls exist before GetDlgItem looks up 1354.
    /// Returning 1 leaves the initial focus to the system.
    /// </summary>
    internal static unsafe int OnInitDialog(CAuto1BiGeneralPage* self) {
        OnInitDialog((CDialog*)self);
        if (*(int*)((nint)self + 168) != 0) {
            ShowWindow(GetDlgItem((CWnd*)self, 1354), SW_HIDE);
        }

        return 1;
    }

    internal static unsafe CRuntimeClass* GetAuto1BiTemplatePageRuntimeClass() {
        return GetPropertyPageRuntimeClass();
    }

    /// <summary>
    /// The double at offset 168 is checked against 0..1 and the int at 176 against 1..9999.
    /// </summary>
    internal static unsafe void DoDataExchange(CAuto1BiTemplatePage* self, CDataExchange* pDX) {
        DoDataExchange((CWnd*)self, pDX);
        DDX_Text(pDX, 1378, (double*)((nint)self + 168));
        DDV_MinMaxDouble(pDX, (double*)((nint)self + 168), 0d, 1d);
        DDX_Text(pDX, 1381, (int*)((nint)self + 176));
        DDV_MinMaxInt(pDX, *(int*)((nint)self + 176), 1, 9999);
        DDX_Check(pDX, 1134, (int*)((nint)self + 180));
        DDX_Radio(pDX, 1132, (int*)((nint)self + 184));
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(CAuto1BiTemplatePage* self) {
        return GetAuto1BiTemplatePageMessageMap();
    }

    internal static unsafe CRuntimeClass* GetBatchPrintPageRuntimeClass() {
        return GetPropertyPageRuntimeClass();
    }

    /// <summary>
    /// The only range check is 1..8 on the int at offset 196.
    /// </summary>
    internal static unsafe void DoDataExchange(CBatchPrintPage* self, CDataExchange* pDX) {
        DoDataExchange((CWnd*)self, pDX);
        DDX_Check(pDX, 1134, (int*)((nint)self + 168));
        DDX_Check(pDX, 1139, (int*)((nint)self + 172));
        DDX_Check(pDX, 1136, (int*)((nint)self + 176));
        DDX_Check(pDX, 1137, (int*)((nint)self + 180));
        DDX_Check(pDX, 1135, (int*)((nint)self + 184));
        DDX_Radio(pDX, 1159, (int*)((nint)self + 188));
        DDX_Check(pDX, 1200, (int*)((nint)self + 192));
        DDX_Text(pDX, 1384, (int*)((nint)self + 196));
        DDV_MinMaxInt(pDX, *(int*)((nint)self + 196), 1, 8);
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(CBatchPrintPage* self) {
        return GetBatchPrintPageMessageMap();
    }

    /// <summary>
    /// Returns the int at offset 12 of the element as it is, not as a typed pointer.
    /// </summary>
    internal static unsafe int GetDocument(CTrcListElement* self) {
        return *(int*)((nint)self + 12);
    }

    /// <summary>
    /// The opposite test of OperatorEquals: true when Compare reports any difference.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OperatorNotEquals(CString* str1, char* psz2) {
        int isDifferent;
        if (Compare(str1, psz2) != 0) {
            isDifferent = 1;
        }
        else {
            isDifferent = 0;
        }

        return isDifferent != 0;
    }

    /// <summary>
    /// Casts the CObList slot address to the element pointer type; the position advances as in the
    /// CObList overload.
    /// </summary>
    internal static unsafe CTrcListElement** GetNext(CTrcElementPtrListBase* self, __POSITION** rPosition) {
        return (CTrcListElement**)(GetNext((CObList*)self, rPosition));
    }

    /// <summary>
    /// The node pointer comes from *rPosition, and a null position throws through
    /// AfxThrowInvalidArgException before any read.
    /// </summary>
    internal static unsafe CObject** GetNext(CObList* self, __POSITION** rPosition) {
        CObList.CNode* node = (CObList.CNode*)(*(int*)rPosition);
        if (node == null) {
            AfxThrowInvalidArgException();
        }

        *(int*)rPosition = *(int*)node;
        return (CObject**)((nint)node + 8);
    }

    /// <summary>
    /// The head node pointer sits at offset 4 of the list; null means the list is empty, and
    /// GetNext would throw on it.
    /// </summary>
    internal static unsafe __POSITION* GetHeadPosition(CObList* self) {
        return (__POSITION*)(*(int*)((nint)self + 4));
    }

    internal static unsafe int MessageBoxW(CWnd* self, char* lpszText, char* lpszCaption, uint nType) {
        return MessageBox(self, lpszText, lpszCaption, nType);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OperatorEquals(CString* str1, char* psz2) {
        int isEqual;
        if (Compare(str1, psz2) == 0) {
            isEqual = 1;
        }
        else {
            isEqual = 0;
        }

        return isEqual != 0;
    }

    /// <summary>
    /// The count sits at offset 12 of the list and is read without walking the nodes.
    /// </summary>
    internal static unsafe int GetCount(CObList* self) {
        return *(int*)((nint)self + 12);
    }

    /// <summary>
    /// Returns a pointer into the document at offset 36, so writes through it change the document's
    /// path string.
    /// </summary>
    internal static unsafe CString* GetPathName(CDocument* self) {
        return (CString*)((nint)self + 36);
    }

    internal static unsafe CRuntimeClass* GetBiDirPrintPageRuntimeClass() {
        return GetPropertyPageRuntimeClass();
    }

    internal static unsafe void DoDataExchange(CBiDirPrintPage* self, CDataExchange* pDX) {
        DoDataExchange((CWnd*)self, pDX);
        DDX_Check(pDX, 1135, (int*)((nint)self + 168));
        DDX_Check(pDX, 1137, (int*)((nint)self + 172));
        DDX_Check(pDX, 1388, (int*)((nint)self + 176));
        DDX_Check(pDX, 1134, (int*)((nint)self + 180));
        DDX_Check(pDX, 1139, (int*)((nint)self + 184));
        DDX_Radio(pDX, 1132, (int*)((nint)self + 188));
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(CBiDirPrintPage* self) {
        return GetBiDirPrintPageMessageMap();
    }

    /// <summary>
    /// The float at offset 152 must lie in 0.001..99, and the doubles at 184 and 192 in 0..5.
    /// </summary>
    internal static unsafe void DoDataExchange(CBiDirPrintSpec* self, CDataExchange* pDX) {
        DoDataExchange((CWnd*)self, pDX);
        DDX_Text(pDX, 1269, (float*)((nint)self + 152));
        DDV_MinMaxFloat(pDX, (float*)((nint)self + 152), 0.001f, 99f);
        DDX_Text(pDX, 1354, (CString*)((nint)self + 156));
        DDX_Text(pDX, 1282, (CString*)((nint)self + 160));
        DDX_Text(pDX, 1283, (CString*)((nint)self + 164));
        DDX_Text(pDX, 1280, (CString*)((nint)self + 168));
        DDX_Text(pDX, 1281, (CString*)((nint)self + 172));
        DDX_Text(pDX, 1276, (CString*)((nint)self + 176));
        DDX_Radio(pDX, 1389, (int*)((nint)self + 180));
        DDX_Text(pDX, 1295, (double*)((nint)self + 184));
        DDV_MinMaxDouble(pDX, (double*)((nint)self + 184), 0d, 5d);
        DDX_Text(pDX, 1293, (double*)((nint)self + 192));
        DDV_MinMaxDouble(pDX, (double*)((nint)self + 192), 0d, 5d);
        // The filename check is skipped when the flag at offset 148 is nonzero, the same flag OnInitDialog
        // uses for control 1354.
        if (*(int*)((nint)self + 148) == 0) {
            DDV_FilenameConv(pDX, (CString*)((nint)self + 156));
        }

        // The first int of a CDataExchange is its save flag, so the 1..9999 check runs only when
        // saving and only when IsEmpty reports false for the text. When IsEmpty reports true the int at
        // offset 200 is left as it was.
        if (!IsEmpty((CStringT*)((nint)self + 176)) && *(int*)pDX != 0) {
            DDX_Text(pDX, 1276, (int*)((nint)self + 200));
            DDV_MinMaxInt(pDX, *(int*)((nint)self + 200), 1, 9999);
        }
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(CBiDirPrintSpec* self) {
        return GetBiDirPrintSpecMessageMap();
    }

    internal static unsafe int OnInitDialog(CBiDirPrintSpec* self) {
        OnInitDialog((CDialog*)self);
        if (*(int*)((nint)self + 148) != 0) {
            ShowWindow(GetDlgItem((CWnd*)self, 1354), SW_HIDE);
        }

        return 1;
    }

    /// <summary>
    /// Returns 0 only when kbi gives the no-result value -1.23456e+31; otherwise writes kbi's value
    /// to value and returns 1.
    /// </summary>
    internal static unsafe int gfp(CTraceDoc* self, double* value) {
        int isValid;
        double measured = kbi((CT6*)((nint)self + 216));
        if (measured == -1.23456e+31) {
            isValid = 0;
        }
        else {
            *value = measured;
            isValid = 1;
        }

        return isValid;
    }

    internal static unsafe double gfq(CTraceDoc* self) {
        return kbh((CT6*)((nint)self + 216));
    }

    internal static unsafe double GetReflectance(CTraceDoc* self, double dAPosition, double dBPosition, int bManual, int* nReflFlags) {
        return kbg((CT6*)((nint)self + 216), dAPosition, dBPosition, bManual, nReflFlags);
    }

    /// <summary>
    /// Turns the position and the two outputs from kbe into distances from the other end of the
    /// trace by subtracting each from the length GetLength reports. Example: length 20 and position 5
    /// give 15.
    /// </summary>
    internal static unsafe double gft(CTraceDoc* self, double first, double second, double third, double* firstResult, double* secondResult) {
        double position;
        double length = GetLength((CT6*)((nint)self + 216));
        position = kbe((CT6*)((nint)self + 216), first, second, third, firstResult, secondResult);
        // On the no-result value, the position and both outputs are set to 0 instead of being
        // subtracted from the length, so callers get 0 rather than the length minus the sentinel.
        if (position == -1.23456e+31) {
            position = 0d;
            *firstResult = 0d;
            *secondResult = 0d;
        }
        else {
            position = length - position;
            *firstResult = length - *firstResult;
            *secondResult = length - *secondResult;
        }

        return position;
    }

    /// <summary>
    /// kbc gets the absolute value of the int at offset 2840, the int at 2836 and 0.01. An index of
    /// 65535 means no result and leaves the distance at -1. Otherwise the index is divided by the
    /// int at offset 2768; for example, index 500 with 100 there gives 5.0.
    /// </summary>
    internal static unsafe double gfx(CTraceDoc* self) {
        ushort index;
        double distance = -1d;
        index = kbc((CT6*)((nint)self + 216), abs(*(int*)((nint)self + 2840)), *(int*)((nint)self + 2836), 0.01);
        if (index != 65535) {
            distance = index / (double)(*(int*)((nint)self + 2768));
        }

        return distance;
    }

    internal static int abs(int _X) {
        return labs(_X);
    }

    /// <summary>
    /// Sets biSize to 40, the BITMAPINFOHEADER size, and biBitCount at offset 14 to 0. With these
    /// values and a null bits pointer, GetDIBits fills in the header fields, such as width, height
    /// and bit count, without copying any pixels.
    /// </summary>
    internal static unsafe void InitBitmapHeader(CBitmap* bm, tagBITMAPINFO* bmi, CDC* dc) {
        *(int*)bmi = 40;
        *(short*)((nint)bmi + 14) = 0;
        GetDIBits(ggm(dc), GetSafeHandle(bm), 0u, 0u, 0, bmi, 0u);
    }

    /// <summary>
    /// The current value of the field is passed both by address and by value, along with the
    /// precision, so TextFloatFormat does the formatting and parsing.
    /// </summary>
    internal static unsafe void DDX_Double(CDataExchange* pDX, int nIDC, double* value, int nPrecision) {
        TextFloatFormat(pDX, nIDC, (void*)value, *value, nPrecision);
    }

    /// <summary>
    /// Counts shifts while 1 &lt;&lt; bits is at most no_pts, then steps back one, which gives the
    /// bit length of no_pts. For 5 the loop checks 1, 2 and 4, fails at 8, ends with bits at 4 and
    /// returns 3. An input of 4 also returns 3, 0 returns 0, and 65535 returns 16 because the shift
    /// is done in int.
    /// </summary>
    internal static ushort log2_ceil(ushort no_pts) {
        ushort bits = 0;
        do {
        }
        while (1 << bits++ <= no_pts);
        --bits;
        return bits;
    }

    /// <summary>
    /// Adds the CRT timezone value minus 28800 seconds, then clamps the result to at least 1 so it
    /// stays positive. For example, with a timezone value of 0, 100000 becomes 71200 and 20000
    /// becomes 1.
    /// </summary>
    internal static unsafe int UTCAdjustAdd(int UTCtime) {
        UTCtime = UTCtime + (*__timezone() - 28800);
        if (UTCtime <= 0) {
            UTCtime = 1;
        }

        return UTCtime;
    }
}
