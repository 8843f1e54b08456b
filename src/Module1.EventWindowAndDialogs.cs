partial class Module1
{
    /// <summary>
    /// Static helpers that take their object as a raw pointer and read and write its fields at
    /// fixed byte offsets, storing pointers and handles as 32-bit ints. They supply MFC data
    /// exchange, validation and click handlers for several dialogs, plus an event window whose
    /// owner is recorded by AttachOwner and then used by the navigation and
    /// reconstruct/recalculate/show forwarders. Thin Win32 wrappers for combo boxes, windows and
    /// messages read the window handle at offset 32. Read and write callbacks move bytes through a
    /// CCompParams cursor block, and a bitwise CRC, time and statistics helpers and feature-mask
    /// checks sit alongside. In the event window, OnInitDialog must compute the marker rectangle
    /// before SetCurrentEvent invalidates it. In each exchange, every DDV check follows the DDX for
    /// its own field.
    /// </summary>
    internal unsafe static int UTCAdjustSub(int UTCtime)
    {
        // Shifts the time by the CRT's __timezone value minus 28800 seconds. With __timezone at 0
        // the result grows by 28800, and at 28800 it is unchanged.
        UTCtime -= *__timezone() - 28800;
        // Results at or below zero are clamped to 1, so callers always get a positive time. For
        // example, 100 with __timezone 36000 gives 100 - 7200 = -7100, which becomes 1.
        if (UTCtime <= 0) UTCtime = 1;
        return UTCtime;
    }

    /// <summary>
    /// adMMA is a five-double block: [0] minimum, [1] maximum, [2] mean, [3] running sum and [4]
    /// count. The caller must seed [0] high, [1] low and [3] and [4] with zero. The mean is rebuilt
    /// from sum and count on every call, so after values 2 and 4 it holds sum 6, count 2 and mean
    /// 3.
    /// </summary>
    internal static unsafe void UpdateMMA(double dValue, double* adMMA)
    {
        if (*adMMA > dValue) *adMMA = dValue;
        if (*(adMMA + 1) < dValue) *(adMMA + 1) = dValue;
        *(adMMA + 3) += dValue;
        *(adMMA + 4) += 1.0;
        *(adMMA + 2) = *(adMMA + 3) / *(adMMA + 4);
    }

    /// <summary>
    /// Copies the module statics dMinEVEnd and dMaxEVEnd into the caller's two out slots.
    /// </summary>
    internal static unsafe void GetMinMaxEVEnd(double* dMinEVEndRet, double* dMaxEVEndRet)
    {
        *dMinEVEndRet = dMinEVEnd;
        *dMaxEVEndRet = dMaxEVEnd;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool OperatorNotEquals(CString* str1, CString* str2)
    {
        uint isDifferent;
        // Compare gets str2's raw buffer, and any nonzero result, negative or positive, counts as
        // different, so only equal contents give false.
        if (Module1.Compare(str1, Module1.GetString((ATL.CSimpleStringT*)str2)) != 0)
        {
            isDifferent = 1;
        }
        else
        {
            isDifferent = 0;
        }
        return isDifferent != 0U;
    }

    /// <summary>
    /// A null wrapper yields a null handle instead of faulting. The same holds for GetSafeHandle and GetSafeHwnd.
    /// </summary>
    internal unsafe static HDC__* ggm(CDC* pThis)
    {
        HDC__* result;
        if (pThis == null)
        {
            result = null;
        }
        else
        {
            // The CDC wrapper keeps its device-context handle at offset 4. GetSafeHandle reads its
            // bitmap handle from the same offset.
            result = (HDC__*)(*(int*)((byte*)pThis + 4));
        }
        return result;
    }

    internal unsafe static HBITMAP__* GetSafeHandle(CBitmap* pThis)
    {
        HBITMAP__* result;
        if (pThis == null)
        {
            result = null;
        }
        else
        {
            result = (HBITMAP__*)(*(int*)((byte*)pThis + 4));
        }
        return result;
    }

    /// <summary>
    /// Pull-style read callback: the CCompParams block holds a source cursor at offset 0 and the
    /// bytes still available at offset 8. Each call copies min(requested, available) bytes, then
    /// advances the cursor and shrinks the count.
    /// </summary>
    internal unsafe static uint ReadBuf(sbyte* pcBuffer, uint* pnCount, void* pvParams)
    {
        CCompParams* compParams = (CCompParams*)pvParams;
        int count;
        if (*(int*)pnCount < *(int*)((byte*)compParams + 8))
        {
            count = *(int*)pnCount;
        }
        else
        {
            count = *(int*)((byte*)compParams + 8);
        }
        uint result;
        // Once the source is drained this returns 0 without touching the buffer. Asking for 100
        // with 30 left copies 30, and the next call returns 0. *pnCount is never rewritten; only
        // the return value carries the amount.
        if (count == 0)
        {
            result = 0U;
        }
        else
        {
            *(int*)((byte*)compParams + 8) -= count;
            memcpy((void*)pcBuffer, (void*)(*(int*)compParams), (uint)count);
            *(int*)compParams += count;
            result = (uint)count;
        }
        return result;
    }

    /// <summary>
    /// Push-style write callback: offset 4 is the destination cursor, offset 12 a running total of
    /// bytes offered, and offset 16 the capacity.
    /// </summary>
    internal unsafe static void WriteBuf(sbyte* pcBuffer, uint* pnCount, void* pvParams)
    {
        CCompParams* compParams = (CCompParams*)pvParams;
        *(int*)((byte*)compParams + 12) += *(int*)pnCount;
        // The total is increased before the check, so it keeps counting past the capacity. From
        // then on every chunk is dropped, and comparing offset 12 with offset 16 afterwards shows
        // whether all the output fit.
        if (*(int*)((byte*)compParams + 12) > *(int*)((byte*)compParams + 16))
        {
            return;
        }
        memcpy((void*)(*(int*)((byte*)compParams + 4)), (void*)pcBuffer, (uint)(*(int*)pnCount));
        *(int*)((byte*)compParams + 4) += *(int*)pnCount;
    }

    /// <summary>
    /// Bitwise CRC with the register starting at 0: each byte enters most significant bit first at
    /// the register's low end. Whenever the bit shifted out of the top was set, the register is
    /// XORed with 4129. Zero-length input returns 0.
    /// </summary>
    internal unsafe static ushort crc16(sbyte* pcBuffer, int nLength)
    {
        ushort crc = 0;
        for (int i = 0; i < nLength; i++)
        {
            byte data = (byte)(*(pcBuffer + i));
            for (int j = 0; j < 8; j++)
            {
                int topBit = crc & 32768;
                crc = (ushort)(crc << 1);
                if ((data & 128) != 0)
                {
                    crc |= 1;
                }
                data = (byte)(data << 1);
                if (topBit != 0)
                {
                    crc ^= 4129;
                }
            }
        }
        return crc;
    }

    /// <summary>
    /// Stores the test flags and turns the three percentages into fractions kept in module statics,
    /// so 5 becomes 0.05.
    /// </summary>
    internal static void ConsistentInit(int nInitTestFlags, double dHShiftPct, double dVShiftPct, double dLengthPct)
    {
        consistentTestFlags = nInitTestFlags;
        dConsistentHShift = dHShiftPct / 100.0;
        dConsistentVShift = dVShiftPct / 100.0;
        dConsistentLength = dLengthPct / 100.0;
    }

    internal unsafe static void DoDataExchange(CDialogBatchTraceProc* pThis, CDataExchange* pDX)
    {
        // The base CWnd exchange runs first. Each DDX call then binds one control ID to a field at
        // a fixed offset, moving data in the direction set by the exchange's save flag.
        DoDataExchange((CWnd*)pThis, pDX);
        DDX_Check(pDX, 1140, (int*) ((byte*)pThis + 148));
        DDX_Check(pDX, 1186, (int*) ((byte*)pThis + 152));
        DDX_Check(pDX, 1172, (int*) ((byte*)pThis + 156));
        DDX_Text(pDX, 1180, (CString*) ((byte*)pThis + 160));
        DDX_Text(pDX, 1181, (CString*) ((byte*)pThis + 164));
        DDX_Text(pDX, 1169, (double*) ((byte*)pThis + 168));
        DDX_Text(pDX, 1165, (double*) ((byte*)pThis + 176));
        DDX_Radio(pDX, 1190, (int*) ((byte*)pThis + 184));
        DDX_Check(pDX, 1184, (int*) ((byte*)pThis + 200));
        DDX_Check(pDX, 1205, (int*) ((byte*)pThis + 204));
        DDX_Check(pDX, 1177, (int*) ((byte*)pThis + 208));
        DDX_Check(pDX, 1227, (int*) ((byte*)pThis + 212));
        DDX_Check(pDX, 1226, (int*) ((byte*)pThis + 216));
        DDX_Check(pDX, 1229, (int*) ((byte*)pThis + 220));
        DDX_CBIndex(pDX, 1210, (int*) ((byte*)pThis + 224));
        DDX_Check(pDX, 1134, (int*) ((byte*)pThis + 228));
        DDX_Check(pDX, 1222, (int*) ((byte*)pThis + 240));
        DDX_Check(pDX, 1219, (int*) ((byte*)pThis + 244));
        DDX_Text(pDX, 1223, (uint*) ((byte*)pThis + 248));
        // Each DDV check follows the DDX for the same field, so when saving, a failed range check
        // is reported against that control. Both unsigned fields here must be in 0..63.
        DDV_MinMaxUInt(pDX, (uint)(*(int*) ((byte*)pThis + 248)), 0U, 63U);
        DDX_Text(pDX, 1220, (uint*) ((byte*)pThis + 252));
        DDV_MinMaxUInt(pDX, (uint)(*(int*) ((byte*)pThis + 252)), 0U, 63U);
        DDX_Check(pDX, 1135, (int*) ((byte*)pThis + 256));
        DDX_Check(pDX, 1139, (int*) ((byte*)pThis + 260));
        DDX_Check(pDX, 1425, (int*) ((byte*)pThis + 264));
        DDX_Radio(pDX, 1132, (int*) ((byte*)pThis + 268));
        DDX_Check(pDX, 1137, (int*) ((byte*)pThis + 272));
        DDX_Check(pDX, 1518, (int*) ((byte*)pThis + 276));
        DDX_Text(pDX, 1521, (double*) ((byte*)pThis + 280));
        // The two doubles at offsets 280 and 288 are limited to 0..10,000,000.
        DDV_MinMaxDouble(pDX, (double*) ((byte*)pThis + 280), 0.0, 10000000.0);
        DDX_Text(pDX, 1519, (double*) ((byte*)pThis + 288));
        DDV_MinMaxDouble(pDX, (double*) ((byte*)pThis + 288), 0.0, 10000000.0);
        DDX_Text(pDX, 1161, (double*) ((byte*)pThis + 192));
        // The custom validators receive the value, not its address. The back-scatter check takes
        // its bounds from the statics dMinBSCoef and dMaxBSCoef.
        Module1.DDV_IOR(pDX, *(double*) ((byte*)pThis + 192));
        DDX_Text(pDX, 1307, (double*) ((byte*)pThis + 232));
        Module1.DDV_BackScatterCoef(pDX, *(double*) ((byte*)pThis + 232), Module1.dMinBSCoef, Module1.dMaxBSCoef);
    }

    internal unsafe static AFX_MSGMAP* GetMessageMap(CDialogBatchTraceProc* pThis)
    {
        // The map is shared static data, so pThis is not used.
        return Module1.GetDialogBatchTraceProcMessageMap();
    }

    internal unsafe static void OnClickedCheck1(CDialogBatchTraceProc* pThis)
    {
        // All eleven checkbox handlers make this same call, so the refresh does not depend on
        // which box changed.
        Module1.UpdateControls(pThis);
    }

    internal unsafe static void OnClickedCheck2(CDialogBatchTraceProc* pThis)
    {
        Module1.UpdateControls(pThis);
    }

    internal unsafe static void OnClickedCheck3(CDialogBatchTraceProc* pThis)
    {
        Module1.UpdateControls(pThis);
    }

    internal unsafe static void OnClickedCheck4(CDialogBatchTraceProc* pThis)
    {
        Module1.UpdateControls(pThis);
    }

    internal unsafe static void OnClickedCheck5(CDialogBatchTraceProc* pThis)
    {
        Module1.UpdateControls(pThis);
    }

    internal unsafe static void OnClickedCheck6(CDialogBatchTraceProc* pThis)
    {
        Module1.UpdateControls(pThis);
    }

    internal unsafe static void OnClickedCheck7(CDialogBatchTraceProc* pThis)
    {
        Module1.UpdateControls(pThis);
    }

    internal unsafe static void OnClickedCheck8(CDialogBatchTraceProc* pThis)
    {
        Module1.UpdateControls(pThis);
    }

    internal unsafe static void OnClickedCheck9(CDialogBatchTraceProc* pThis)
    {
        Module1.UpdateControls(pThis);
    }

    internal unsafe static void OnClickedCheck10(CDialogBatchTraceProc* pThis)
    {
        Module1.UpdateControls(pThis);
    }

    internal unsafe static void OnClickedCheck11(CDialogBatchTraceProc* pThis)
    {
        Module1.UpdateControls(pThis);
    }

    /// <summary>
    /// Walks the ID array from its last entry down to the first: nCount 3 touches pnIDs[2], [1] and
    /// [0], and a count of 0 or less does nothing.
    /// </summary>
    internal unsafe static void ShowControls(CDialogBatchTraceProc* pThis, int nShow, int nCount, int* pnIDs)
    {
        while (true)
        {
            nCount = nCount - 1;
            if (nCount < 0)
            {
                break;
            }
            ShowWindow(GetDlgItem((CWnd*)pThis, *(int*)((byte*)pnIDs + nCount * 4)), nShow);
        }
    }

    internal unsafe static void SetType(CDialogBatchTraceProc* pThis, int nType)
    {
        *(int*) ((byte*)pThis + 300) = nType;
    }

    /// <summary>
    /// Uses the combo index last exchanged into offset 224 (control 1210) to pick an int from a
    /// table starting at offset 304, so index 2 reads offset 312. The live combo is not queried, so
    /// UpdateData must have run first.
    /// </summary>
    internal unsafe static int GetSelectedValue(CDialogBatchTraceProc* pThis)
    {
        return *(int*) ((byte*)pThis + 304 + *(int*) ((byte*)pThis + 224) * 4);
    }

    internal unsafe static HWND__* GetSafeHwnd(CWnd* pThis)
    {
        HWND__* result;
        if (pThis == null)
        {
            result = null;
        }
        else
        {
            // CWnd keeps its window handle at offset 32, the field every combo and window wrapper
            // below passes to SendMessage or the Win32 call.
            result = (HWND__*)(*(int*)((byte*)pThis + 32));
        }
        return result;
    }

    internal unsafe static int SetCurSel(CComboBox* pThis, int nSelect)
    {
        // The combo must already have a window, because its handle is used directly.
        return SendMessage(*(int*)((byte*)pThis + 32), CB_SETCURSEL, (uint)nSelect, 0);
    }

    internal unsafe static int AddString(CComboBox* pThis, char* lpszString)
    {
        return SendMessage(*(int*)((byte*)pThis + 32), CB_ADDSTRING, 0U, lpszString);
    }

    internal unsafe static int GetCurSel(CComboBox* pThis)
    {
        return SendMessage(*(int*)((byte*)pThis + 32), CB_GETCURSEL, 0U, 0);
    }

    internal unsafe static void Destruct(CDlgApplyFASTemplate* pThis)
    {
        Destruct((CDialog*)pThis);
    }

    internal unsafe static void DoDataExchange(CDlgApplyFASTemplate* pThis, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)pThis, pDX);
        DDX_Check(pDX, 1205, (int*) ((byte*)pThis + 148));
        DDX_Radio(pDX, 1134, (int*) ((byte*)pThis + 152));
        DDX_Check(pDX, 1210, (int*) ((byte*)pThis + 156));
        DDX_Text(pDX, 1214, (float*) ((byte*)pThis + 160));
        // Float fields are range-checked right after exchange: 0..200 for the first and 0..1e8 for
        // the second.
        DDV_MinMaxFloat(pDX, (float*) ((byte*)pThis + 160), 0f, 200f);
        DDX_Text(pDX, 1215, (float*) ((byte*)pThis + 164));
        DDV_MinMaxFloat(pDX, (float*) ((byte*)pThis + 164), 0f, 1E+08f);
        DDX_Radio(pDX, 1133, (int*) ((byte*)pThis + 168));
    }

    internal unsafe static AFX_MSGMAP* GetMessageMap(CDlgApplyFASTemplate* pThis)
    {
        return Module1.GetDlgApplyFASTemplateMessageMap();
    }

    internal unsafe static int OnInitDialog(CDlgApplyFASTemplate* pThis)
    {
        // Base initialisation runs first so the controls exist and hold their exchanged values
        // before UpdateControls adjusts them. Returning 1 lets Windows set the initial focus.
        OnInitDialog((CDialog*)pThis);
        Module1.UpdateControls(pThis);
        return 1;
    }

    internal unsafe static void ShowControls(CDlgApplyFASTemplate* pThis, int nShow, int nCount, int* pnIDs)
    {
        // Same reverse walk over the ID array as the batch-trace version.
        while (true)
        {
            nCount = nCount - 1;
            if (nCount < 0)
            {
                break;
            }
            ShowWindow(GetDlgItem((CWnd*)pThis, *(int*)((byte*)pnIDs + nCount * 4)), nShow);
        }
    }

    internal unsafe static void OnClickedOption1(CDlgApplyFASTemplate* pThis)
    {
        // Both option buttons trigger the same refresh.
        Module1.UpdateControls(pThis);
    }

    internal unsafe static void OnClickedOption2(CDlgApplyFASTemplate* pThis)
    {
        Module1.UpdateControls(pThis);
    }

    internal unsafe static void SetInitialSelection(CDirectorySelect* pThis)
    {
        // Offset 560 holds the browse dialog's handle recorded by BrowseCallbackProc. While it is
        // still 0 there is no window to message, so nothing happens.
        if (*(int*) ((byte*)pThis + 560) == 0)
        {
            return;
        }
        // With wParam 1, BFFM_SETSELECTIONW treats lParam as a path string, here the CString at
        // offset 552.
        SendMessage(*(int*) ((byte*)pThis + 560), BFFM_SETSELECTIONW, 1U, Module1.GetString((ATL.CSimpleStringT*)((byte*)pThis + 552)));
    }

    /// <summary>
    /// lpData carries the CDirectorySelect pointer, and the dialog handle is stored on every
    /// message before the message is checked.
    /// </summary>
    internal unsafe static int BrowseCallbackProc(HWND__* hwnd, uint uMsg, int lParam, int lpData)
    {
        CDirectorySelect* ptr = (CDirectorySelect*)lpData;
        *(int*) ((byte*)ptr + 560) = (int)hwnd;
        // Message 1 is BFFM_INITIALIZED, the first point at which an initial folder can be
        // selected. The callback returns 0 in every case.
        if (uMsg == 1U)
        {
            Module1.SetInitialSelection(ptr);
        }
        return 0;
    }

    internal unsafe static void DoDataExchange(CDlgGenProgress* pThis, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)pThis, pDX);
        // DDX_Control subclasses control 1201 into the member at offset 148 so it can be driven
        // directly. The two strings are plain text exchanges.
        DDX_Control(pDX, 1201, (CWnd*) ((byte*)pThis + 148));
        DDX_Text(pDX, 1202, (CString*) ((byte*)pThis + 264));
        DDX_Text(pDX, 1203, (CString*) ((byte*)pThis + 268));
    }

    internal unsafe static AFX_MSGMAP* GetMessageMap(CDlgGenProgress* pThis)
    {
        return Module1.GetDlgGenProgressMessageMap();
    }

    internal unsafe static int DispatchMessage(tagMSG* lpMsg)
    {
        return DispatchMessageW(lpMsg);
    }

    internal unsafe static int GetMessage(tagMSG* lpMsg, HWND__* hWnd, uint wMsgFilterMin, uint wMsgFilterMax)
    {
        // Wide-character wrapper. GetMessageW returns 0 for WM_QUIT and -1 on error, so a loop
        // must not test only for nonzero.
        return GetMessageW(lpMsg, hWnd, wMsgFilterMin, wMsgFilterMax);
    }

    /// <summary>
    /// Exchanges three text fields. Offsets 148 and 152 are later compared in gjk against the
    /// copies at 164 and 160.
    /// </summary>
    internal unsafe static void gjb(CDlgUpgrade* pThis, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)pThis, pDX);
        DDX_Text(pDX, 1251, (CString*) ((byte*)pThis + 148));
        DDX_Text(pDX, 1248, (CString*) ((byte*)pThis + 152));
        DDX_Text(pDX, 1257, (CString*) ((byte*)pThis + 156));
    }

    internal unsafe static AFX_MSGMAP* gjc(CDlgUpgrade* pThis)
    {
        return Module1.gjd();
    }

    internal unsafe static void gjk(CDlgUpgrade* pThis)
    {
        // OnOK runs first because it performs the saving data exchange, so the comparison sees the
        // edited texts.
        OnOK((CDialog*)pThis);
        // If either edited string differs from its copy (152 vs 160, 148 vs 164), offset 168
        // becomes -1, which gmh later returns as 4294967295.
        if (Module1.OperatorNotEquals((CString*) ((byte*)pThis + 152), (CString*) ((byte*)pThis + 160)) || Module1.OperatorNotEquals((CString*) ((byte*)pThis + 148), (CString*) ((byte*)pThis + 164)))
        {
            *(int*) ((byte*)pThis + 168) = -1;
        }
    }

    internal unsafe static void ShowTypeControls(CEditEvent* pThis)
    {
        // All four controls are shown first, then type 2 hides the pair at offsets 408 and 412.
        // This way a switch of type never leaves a control hidden by an earlier choice.
        ShowWindow((CWnd*)*(int*) ((byte*)pThis + 400), SW_SHOWNORMAL);
        ShowWindow((CWnd*)*(int*) ((byte*)pThis + 408), SW_SHOWNORMAL);
        ShowWindow((CWnd*)*(int*) ((byte*)pThis + 412), SW_SHOWNORMAL);
        ShowWindow((CWnd*)*(int*) ((byte*)pThis + 404), SW_SHOWNORMAL);
        if (*(int*) ((byte*)pThis + 392) == 2)
        {
            ShowWindow((CWnd*)*(int*) ((byte*)pThis + 408), SW_HIDE);
            ShowWindow((CWnd*)*(int*) ((byte*)pThis + 412), SW_HIDE);
        }
    }

    internal unsafe static AFX_MSGMAP* GetMessageMap(CEditEvent* pThis)
    {
        return Module1.GetEditEventMessageMap();
    }

    internal unsafe static void OnSelchangeType(CEditEvent* pThis)
    {
        *(int*) ((byte*)pThis + 392) = (int)Module1.GetItemData((CComboBox*)((byte*)pThis + 148), Module1.GetCurSel((CComboBox*)((byte*)pThis + 148)));
        // The type at offset 392 comes from the selected item's data, not its index, so each combo
        // entry needs SetItemData. The controls are then shown or hidden for the new type.
        Module1.ShowTypeControls(pThis);
    }

    /// <summary>
    /// This and gka return the raw ints at offsets 420 and 440.
    /// </summary>
    internal unsafe static int gjz(CEditEvent* pThis)
    {
        return *(int*) ((byte*)pThis + 420);
    }

    internal unsafe static int gka(CEditEvent* pThis)
    {
        return *(int*) ((byte*)pThis + 440);
    }

    internal unsafe static void DDV_EventOverlap(CDataExchange* pDX, double dFrom, double dTo, int nEvent, CTraceDoc* pDoc)
    {
        // The first int of CDataExchange is the save-and-validate flag. When loading controls
        // there is nothing to check.
        if (*(int*)pDX == 0)
        {
            return;
        }
        int count = Module1.GetEventCount((CT6*) ((byte*)pDoc + 216));
        // Index 0 is never checked, and the event being edited (nEvent) is skipped so it cannot
        // clash with itself.
        int i = 1;
        while (i < count)
        {
            if (i != nEvent)
            {
                double dEventFrom = Module1.GetEventStart((CT6*) ((byte*)pDoc + 216), i);
                double dEventTo = Module1.GetEventEnd((CT6*) ((byte*)pDoc + 216), i);
                // Open-interval overlap test in which shared endpoints are allowed: [10,20]
                // against an event at [20,30] passes, while [10,21] fails.
                if (!(dTo <= dEventFrom) && !(dEventTo <= dFrom))
                {
                    // Shows message resource 1072, then Fail throws, which ends the loop at the
                    // first overlap and stops the exchange.
                    AfxMessageBox(1072U, 0U, uint.MaxValue);
                    Fail(pDX);
                }
            }
            i++;
        }
    }

    internal unsafe static uint GetItemData(CComboBox* pThis, int nIndex)
    {
        // Item data travels as a 32-bit value through the handle at offset 32, like the wrappers
        // above.
        return (uint)SendMessage(*(int*) ((byte*)pThis + 32), CB_GETITEMDATA, (uint)nIndex, 0);
    }

    internal unsafe static int GetCount(CComboBox* pThis)
    {
        return SendMessage(*(int*) ((byte*)pThis + 32), CB_GETCOUNT, 0U, 0);
    }

    internal unsafe static int SetItemData(CComboBox* pThis, int nIndex, uint dwItemData)
    {
        return SendMessage(*(int*) ((byte*)pThis + 32), CB_SETITEMDATA, (uint)nIndex, (int)dwItemData);
    }

    internal unsafe static void ResetContent(CComboBox* pThis)
    {
        SendMessage(*(int*) ((byte*)pThis + 32), CB_RESETCONTENT, 0U, 0);
    }

    internal unsafe static void DoDataExchange(CEventWindow* pThis, CDataExchange* pDX)
    {
        // IDs 1111 and 1112 map to offsets 256 and 252 respectively. SetCurrentEvent clears these
        // same fields.
        DoDataExchange((CWnd*)pThis, pDX);
        DDX_Text(pDX, 1120, (CString*) ((byte*)pThis + 240));
        DDX_Text(pDX, 1123, (CString*) ((byte*)pThis + 244));
        DDX_Text(pDX, 1124, (CString*) ((byte*)pThis + 248));
        DDX_Text(pDX, 1111, (CString*) ((byte*)pThis + 256));
        DDX_Text(pDX, 1112, (CString*) ((byte*)pThis + 252));
    }

    internal unsafe static AFX_MSGMAP* GetMessageMap(CEventWindow* pThis)
    {
        return Module1.GetEventWindowMessageMap();
    }

    /// <summary>
    /// Offset 204 records the owner kind: 0 for an analysis page and 1 for a graph view. Offset 208
    /// holds the owner, which GotoEvent and ReconstructTrace–ShowEvents pass on.
    /// </summary>
    internal unsafe static void AttachOwner(CEventWindow* pThis, CAnalysisPage* pPage)
    {
        *(int*) ((byte*)pThis + 200) = 1;
        *(int*) ((byte*)pThis + 204) = 0;
        *(int*) ((byte*)pThis + 208) = (int)pPage;
    }

    /// <summary>
    /// Same as the page overload except that the kind at offset 204 is 1. Offset 200 is set to 1 by
    /// both overloads and cleared by DetachOwner.
    /// </summary>
    internal unsafe static void AttachOwner(CEventWindow* pThis, CTraceGraphView* pView)
    {
        *(int*) ((byte*)pThis + 200) = 1;
        *(int*) ((byte*)pThis + 204) = 1;
        *(int*) ((byte*)pThis + 208) = (int)pView;
    }

    /// <summary>
    /// The event is cleared before the target pointer is zeroed, because SetCurrentEvent still reads window
    /// state.
    /// </summary>
    internal unsafe static void DetachOwner(CEventWindow* pThis)
    {
        Module1.SetCurrentEvent(pThis, null, -1, 0U);
        *(int*) ((byte*)pThis + 208) = 0;
        *(int*) ((byte*)pThis + 200) = 0;
    }

    /// <summary>
    /// Stores the trace, index and colour, then switches the window between its empty state (index
    /// -1) and its active state.
    /// </summary>
    internal unsafe static void SetCurrentEvent(CEventWindow* pThis, CTraceDoc* pTrace, int nEvent, uint color)
    {
        *(int*) ((byte*)pThis + 212) = (int)pTrace;
        *(int*) ((byte*)pThis + 216) = nEvent;
        *(int*) ((byte*)pThis + 220) = (int)color;
        if (*(int*) ((byte*)pThis + 216) == -1)
        {
            // Empty state: field 240 gets string resource 346, the other four texts are cleared
            // and pushed to the controls with UpdateData(0), and 1112 is disabled. The four
            // navigation/action buttons lose style bit 1 (BS_DEFPUSHBUTTON for push buttons) and
            // become disabled, and 1179 is disabled too.
            LoadString((CString*) ((byte*)pThis + 240), 346U);
            Empty((ATL.CSimpleStringT*) ((byte*)pThis + 256));
            Empty((ATL.CSimpleStringT*) ((byte*)pThis + 244));
            Empty((ATL.CSimpleStringT*) ((byte*)pThis + 248));
            Empty((ATL.CSimpleStringT*) ((byte*)pThis + 252));
            UpdateData((CWnd*)pThis, 0);
            Module1.ModifyItemStyle(pThis, 1112, 0U, WS_DISABLED);
            Module1.ModifyItemStyle(pThis, 1179, 1U, WS_DISABLED);
            Module1.ModifyItemStyle(pThis, 1103, 1U, WS_DISABLED);
            Module1.ModifyItemStyle(pThis, 1116, 1U, WS_DISABLED);
            Module1.ModifyItemStyle(pThis, 1118, 1U, WS_DISABLED);
            Module1.ModifyItemStyle(pThis, 1104, 1U, WS_DISABLED);
        }
        else
        {
            Module1.ModifyItemStyle(pThis, 1112, WS_DISABLED, 0U);
            // 134217729 is WS_DISABLED (0x08000000) plus bit 1, so these buttons are enabled and
            // lose default status. 1179 keeps whatever state it already had.
            Module1.ModifyItemStyle(pThis, 1116, 134217729U, 0U);
            Module1.ModifyItemStyle(pThis, 1118, 134217729U, 0U);
            Module1.ModifyItemStyle(pThis, 1104, 134217729U, 0U);
            Module1.ModifyItemStyle(pThis, 1103, 134217729U, 0U);
            Module1.UpdateControls(pThis);
        }
        // Only the marker rectangle computed in OnInitDialog is invalidated, not the whole window.
        Module1.InvalidateRect((CWnd*)pThis, OperatorLPRECT((CRect*) ((byte*)pThis + 224)), 1);
    }

    internal unsafe static void GotoEvent(CEventWindow* pThis, int bPrevious, int bLimit)
    {
        // The owner stored at offset 208 is passed on as a raw pointer value, with bPrevious
        // choosing direction and bLimit the limit flag.
        GotoEvent(*(int*) ((byte*)pThis + 208), bPrevious, bLimit);
    }

    internal unsafe static void ReconstructTrace(CEventWindow* pThis)
    {
        OnEditReconstructtrace(*(int*) ((byte*)pThis + 208));
        // Each owner action is followed by UpdateControls so the window reflects the owner's new
        // state.
        Module1.UpdateControls(pThis);
    }

    internal unsafe static void RecalcEvents(CEventWindow* pThis)
    {
        OnEventsRecalc(*(int*) ((byte*)pThis + 208));
        Module1.UpdateControls(pThis);
    }

    internal unsafe static void ShowEvents(CEventWindow* pThis)
    {
        OnViewEvents(*(int*) ((byte*)pThis + 208));
        Module1.UpdateControls(pThis);
    }

    internal unsafe static int PreTranslateMessage(CEventWindow* pThis, tagMSG* pMsg)
    {
        // MSG stores the message at offset 4 and wParam at offset 8.
        int message = *(int*)((byte*)pMsg + 4);
        int wParam = *(int*)((byte*)pMsg + 8);
        int result;
        // WM_KEYDOWN (256) with VK_ESCAPE (27) is swallowed by returning 1, so Escape never
        // reaches the control bar's default handling.
        if (message == 256 && wParam == 27)
        {
            result = 1;
        }
        else
        {
            // WM_SYSKEYDOWN (260) means Alt is held. Alt+Left/Up step back and Alt+Right/Down step
            // forward one event, while Alt+Home/PageUp and Alt+End/PageDown call GotoEvent with
            // bLimit 1.
            if (message == 260)
            {
                if (wParam == 37 || wParam == 38)
                {
                    Module1.GotoEvent(pThis, 1, 0);
                    return 1;
                }
                if (wParam == 39 || wParam == 40)
                {
                    Module1.GotoEvent(pThis, 0, 0);
                    return 1;
                }
                if (wParam == 36 || wParam == 33)
                {
                    Module1.GotoEvent(pThis, 1, 1);
                    return 1;
                }
                if (wParam == 35 || wParam == 34)
                {
                    Module1.GotoEvent(pThis, 0, 1);
                    return 1;
                }
            }
            // Anything else, including other Alt keys, goes to the control bar base, whose answer
            // decides whether the message is consumed.
            if (PreTranslateMessage((CControlBar*)pThis, pMsg) != 0)
            {
                result = 1;
            }
            else
            {
                result = 0;
            }
        }
        return result;
    }

    internal unsafe static void DelayShow(CEventWindow* pThis, int bShow)
    {
        // eventWindowInUse is cleared on hide only while keepEventWindowInUse is 0.
        if (bShow == 0 && eventWindowInUse != 0 && keepEventWindowInUse == 0)
        {
            eventWindowInUse = 0;
        }
        // The base call runs after the flag update for both show and hide.
        DelayShow((CControlBar*)pThis, bShow);
    }

    internal unsafe static void OnUpdateCmdUI(CEventWindow* pThis, CFrameWnd* pTarget, int bDisableIfNoHndler)
    {
    }

    internal unsafe static void ModifyItemStyle(CEventWindow* pThis, int nID, uint dwRemove, uint dwAdd)
    {
        // Shared step for every enable or default change: style bits are swapped with no
        // frame-change flags. The control is then invalidated with erase so its new look is
        // repainted.
        CWnd* pWnd = GetDlgItem((CWnd*)pThis, nID);
        ModifyStyle(pWnd, dwRemove, dwAdd, 0U);
        Module1.Invalidate(pWnd, 1);
    }

    internal unsafe static void OnInitDialog(CEventWindow* pThis)
    {
        // Builds the marker rectangle at offset 224 from control 1120's screen rect, converted to
        // client coordinates.
        CWnd* w = GetDlgItem((CWnd*)pThis, 1120);
        Module1.GetWindowRect(w, (tagRECT*) ((byte*)pThis + 224));
        Module1.ScreenToClient((CWnd*)pThis, (tagRECT*) ((byte*)pThis + 224));
        // Square with sides half the control height, placed 3 pixels left of the control and
        // top-aligned. A control at left 50, top 10, height 20 gives half 10 and a rect of left
        // 37, top 10, right 47, bottom 20.
        int halfHeight = Module1.Height((CRect*) ((byte*)pThis + 224)) / 2;
        *(int*) ((byte*)pThis + 224 + 8) = *(int*) ((byte*)pThis + 224) - 3;
        *(int*) ((byte*)pThis + 224) = *(int*) ((byte*)pThis + 224 + 8) - halfHeight;
        *(int*) ((byte*)pThis + 224 + 12) = *(int*) ((byte*)pThis + 224 + 4) + halfHeight;
        // The rectangle must be ready before this call, which starts the window in its empty state
        // and invalidates that rect.
        Module1.SetCurrentEvent(pThis, null, -1, 0U);
    }

    internal unsafe static void EnableButtons(CEventWindow* pThis, int bEnable)
    {
        // Enabling makes 1103 enabled and default, and only enables 1179.
        if (bEnable != 0)
        {
            Module1.ModifyItemStyle(pThis, 1103, WS_DISABLED, 1U);
            Module1.ModifyItemStyle(pThis, 1179, WS_DISABLED, 0U);
            return;
        }
        Module1.ModifyItemStyle(pThis, 1103, 1U, WS_DISABLED);
        Module1.ModifyItemStyle(pThis, 1179, 1U, WS_DISABLED);
        // After disabling, focus moves to the first tab stop so it does not stay on a disabled
        // button.
        SetFocus(Module1.GetNextDlgTabItem((CWnd*)pThis, null, 0));
    }

    internal unsafe static void OnReconstructTrace(CEventWindow* pThis)
    {
        // After the action, the clicked button is re-enabled, made the default and refocused,
        // whatever the refresh changed. The next three handlers follow the same pattern for their
        // own buttons.
        Module1.ReconstructTrace(pThis);
        Module1.ModifyItemStyle(pThis, 1103, WS_DISABLED, 1U);
        SetFocus(GetDlgItem((CWnd*)pThis, 1103));
    }

    internal unsafe static void OnNextEvent(CEventWindow* pThis)
    {
        Module1.GotoEvent(pThis, 0, 0);
        Module1.ModifyItemStyle(pThis, 1118, WS_DISABLED, 1U);
        SetFocus(GetDlgItem((CWnd*)pThis, 1118));
    }

    internal unsafe static void OnPreviousEvent(CEventWindow* pThis)
    {
        Module1.GotoEvent(pThis, 1, 0);
        Module1.ModifyItemStyle(pThis, 1116, WS_DISABLED, 1U);
        SetFocus(GetDlgItem((CWnd*)pThis, 1116));
    }

    internal unsafe static void OnRecalcEvents(CEventWindow* pThis)
    {
        Module1.RecalcEvents(pThis);
        Module1.ModifyItemStyle(pThis, 1104, WS_DISABLED, 1U);
        SetFocus(GetDlgItem((CWnd*)pThis, 1104));
    }

    internal unsafe static void OnShowEvents(CEventWindow* pThis)
    {
        Module1.ShowEvents(pThis);
        Module1.ModifyItemStyle(pThis, 1179, WS_DISABLED, 1U);
        SetFocus(GetDlgItem((CWnd*)pThis, 1179));
    }

    internal unsafe static CWnd* GetNextDlgTabItem(CWnd* pThis, CWnd* pWndCtl, int bPrevious)
    {
        // GetSafeHwnd turns a null pWndCtl into a null handle, and WndFromHandle maps the
        // resulting handle back to a CWnd.
        return WndFromHandle(GetNextDlgTabItem(*(int*) ((byte*)pThis + 32), Module1.GetSafeHwnd(pWndCtl), bPrevious));
    }

    internal unsafe static int Height(CRect* pThis)
    {
        // CRect holds left, top, right and bottom at offsets 0, 4, 8 and 12, so this is bottom
        // minus top.
        return *(int*) ((byte*)pThis + 12) - *(int*) ((byte*)pThis + 4);
    }

    internal unsafe static int Ellipse(CDC* pThis, tagRECT* lpRect)
    {
        // Passes the rect's four coordinates to the GDI call on the device context held at offset
        // 4.
        return Ellipse(*(int*) ((byte*)pThis + 4), *(int*)lpRect, *(int*) ((byte*)lpRect + 4), *(int*) ((byte*)lpRect + 8), *(int*) ((byte*)lpRect + 12));
    }

    internal unsafe static void Invalidate(CWnd* pThis, int bErase)
    {
        // A null rect invalidates the whole client area.
        Module1.InvalidateRect(*(int*) ((byte*)pThis + 32), null, bErase);
    }

    internal unsafe static void InvalidateRect(CWnd* pThis, tagRECT* lpRect, int bErase)
    {
        Module1.InvalidateRect(*(int*) ((byte*)pThis + 32), lpRect, bErase);
    }

    internal unsafe static void Destruct(CExceptionDlg* pThis)
    {
        Destruct((CDialog*)pThis);
    }

    internal unsafe static void DoDataExchange(CExceptionDlg* pThis, CDataExchange* pDX)
    {
        // Each DDV follows its DDX. Most doubles are limited to 0..100, with 0..100000 at offset
        // 264, 0..10 at 352, and -999..999 for the pair at 320 and 328. The ints are limited to
        // 0..999 and 0..1,000,000.
        DoDataExchange((CWnd*)pThis, pDX);
        DDX_Check(pDX, 1134, (int*) ((byte*)pThis + 148));
        DDX_Check(pDX, 1135, (int*) ((byte*)pThis + 152));
        DDX_Check(pDX, 1136, (int*) ((byte*)pThis + 156));
        DDX_Check(pDX, 1137, (int*) ((byte*)pThis + 160));
        DDX_Check(pDX, 1138, (int*) ((byte*)pThis + 164));
        DDX_Check(pDX, 1139, (int*) ((byte*)pThis + 168));
        DDX_Check(pDX, 1140, (int*) ((byte*)pThis + 172));
        DDX_Check(pDX, 1141, (int*) ((byte*)pThis + 176));
        DDX_Check(pDX, 1142, (int*) ((byte*)pThis + 180));
        DDX_Check(pDX, 1143, (int*) ((byte*)pThis + 184));
        DDX_Check(pDX, 1144, (int*) ((byte*)pThis + 188));
        DDX_Check(pDX, 1145, (int*) ((byte*)pThis + 192));
        DDX_Check(pDX, 1148, (int*) ((byte*)pThis + 196));
        DDX_Check(pDX, 1147, (int*) ((byte*)pThis + 200));
        DDX_Check(pDX, 1152, (int*) ((byte*)pThis + 204));
        DDX_Text(pDX, 1311, (double*) ((byte*)pThis + 208));
        DDV_MinMaxDouble(pDX, (double*) ((byte*)pThis + 208), 0.0, 100.0);
        DDX_Check(pDX, 1153, (int*) ((byte*)pThis + 216));
        DDX_Text(pDX, 1312, (double*) ((byte*)pThis + 224));
        DDV_MinMaxDouble(pDX, (double*) ((byte*)pThis + 224), 0.0, 100.0);
        DDX_Check(pDX, 1154, (int*) ((byte*)pThis + 232));
        DDX_Text(pDX, 1313, (double*) ((byte*)pThis + 240));
        DDV_MinMaxDouble(pDX, (double*) ((byte*)pThis + 240), 0.0, 100.0);
        DDX_Check(pDX, 1156, (int*) ((byte*)pThis + 248));
        DDX_Text(pDX, 1315, (double*) ((byte*)pThis + 256));
        DDV_MinMaxDouble(pDX, (double*) ((byte*)pThis + 256), 0.0, 100.0);
        DDX_Text(pDX, 1317, (double*) ((byte*)pThis + 264));
        DDV_MinMaxDouble(pDX, (double*) ((byte*)pThis + 264), 0.0, 100000.0);
        DDX_Check(pDX, 1157, (int*) ((byte*)pThis + 272));
        DDX_Text(pDX, 1316, (double*) ((byte*)pThis + 280));
        DDV_MinMaxDouble(pDX, (double*) ((byte*)pThis + 280), 0.0, 100.0);
        DDX_Check(pDX, 1158, (int*) ((byte*)pThis + 288));
        DDX_Text(pDX, 1319, (int*) ((byte*)pThis + 292));
        DDV_MinMaxInt(pDX, *(int*) ((byte*)pThis + 292), 0, 999);
        DDX_Check(pDX, 1326, (int*) ((byte*)pThis + 296));
        DDX_Check(pDX, 1159, (int*) ((byte*)pThis + 300));
        DDX_Check(pDX, 1340, (int*) ((byte*)pThis + 304));
        DDX_Check(pDX, 1339, (int*) ((byte*)pThis + 308));
        DDX_Check(pDX, 1162, (int*) ((byte*)pThis + 312));
        DDX_Text(pDX, 1320, (double*) ((byte*)pThis + 320));
        DDV_MinMaxDouble(pDX, (double*) ((byte*)pThis + 320), -999.0, 999.0);
        DDX_Text(pDX, 1321, (double*) ((byte*)pThis + 328));
        DDV_MinMaxDouble(pDX, (double*) ((byte*)pThis + 328), -999.0, 999.0);
        DDX_Check(pDX, 1160, (int*) ((byte*)pThis + 336));
        DDX_Check(pDX, 1161, (int*) ((byte*)pThis + 340));
        DDX_Check(pDX, 1322, (int*) ((byte*)pThis + 344));
        DDX_Check(pDX, 1155, (int*) ((byte*)pThis + 348));
        DDX_Text(pDX, 1314, (double*) ((byte*)pThis + 352));
        DDV_MinMaxDouble(pDX, (double*) ((byte*)pThis + 352), 0.0, 10.0);
        DDX_Check(pDX, 1163, (int*) ((byte*)pThis + 360));
        DDX_Text(pDX, 1335, (int*) ((byte*)pThis + 364));
        DDV_MinMaxInt(pDX, *(int*) ((byte*)pThis + 364), 0, 1000000);
        DDX_Check(pDX, 1327, (int*) ((byte*)pThis + 368));
        DDX_Check(pDX, 1391, (int*) ((byte*)pThis + 372));
    }

    internal unsafe static AFX_MSGMAP* GetMessageMap(CExceptionDlg* pThis)
    {
        return Module1.GetExceptionDlgMessageMap();
    }

    internal unsafe static void OnExceptionSet0(CExceptionDlg* pThis)
    {
        // The four handlers differ only in the set index, 0 to 3, that they pass on.
        Module1.SetExceptionSet(pThis, 0);
    }

    internal unsafe static void OnExceptionSet1(CExceptionDlg* pThis)
    {
        Module1.SetExceptionSet(pThis, 1);
    }

    internal unsafe static void OnExceptionSet2(CExceptionDlg* pThis)
    {
        Module1.SetExceptionSet(pThis, 2);
    }

    internal unsafe static void OnExceptionSet3(CExceptionDlg* pThis)
    {
        Module1.SetExceptionSet(pThis, 3);
    }

    internal unsafe static uint gmh(CDlgUpgrade* pThis)
    {
        // Returns offset 168 read as unsigned, so the -1 written by gjk reads as 4294967295.
        return (uint)(*(int*) ((byte*)pThis + 168));
    }

    internal unsafe static uint gmm(CPC4000App* pThis, int bPlus, int bPower, int bTestnet)
    {
        // Builds a mask from three flags. 544 is 512|32 and 8224 is 8192|32, so the second and
        // third flags always bring bit 32 with them. All three set gives 8736, and every result
        // passes ValidFeatureCode.
        uint num = 0U;
        if (bPlus != 0)
        {
            num |= 32U;
        }
        if (bPower != 0)
        {
            num |= 544U;
        }
        if (bTestnet != 0)
        {
            num |= 8224U;
        }
        return num;
    }

    internal unsafe static int gmo(CPC4000App* pThis, uint dwFeatureMask)
    {
        // An all-ones word at offset 1152 makes every query return 0, whatever mask is passed.
        // Otherwise the result is the masked bits, so a stored 544 with mask 512 gives 512.
        if (*(uint*) ((byte*)pThis + 1152) == uint.MaxValue)
        {
            return 0;
        }
        return (int)(*(uint*) ((byte*)pThis + 1152) & dwFeatureMask);
    }

    /// <summary>
    /// Returns the constant 1 without reading pThis. gmq does the same, and gmr returns 0.
    /// </summary>
    internal unsafe static int gmp(CPC4000App* pThis)
    {
        return 1;
    }

    internal unsafe static int gmq(CPC4000App* pThis)
    {
        return 1;
    }

    internal unsafe static int gmr(CPC4000App* pThis)
    {
        return 0;
    }

    internal static uint FeatureKey1(uint dwFeatureKey2)
    {
        // Folds the key into 1000..9971: 256456 % 8972 = 5240, giving 6240.
        return dwFeatureKey2 % 8972U + 1000U;
    }

    internal static uint FeatureKey2(uint dwSerialNumberHash, uint dwFeatureCode)
    {
        // uint arithmetic, so in an unchecked context the product wraps modulo 2^32. Hash 1000
        // with code 32 gives 1000 * 133 + 123456 = 256456.
        return dwSerialNumberHash * (dwFeatureCode + 101U) + 123456U;
    }

    internal static int ValidFeatureCode(uint dwFeatureCode)
    {
        // The mask leaves out only bits 32, 512 and 8192, so any other set bit rejects the code.
        if ((dwFeatureCode & 4294958559U) == 0U)
        {
            // 512 or 8192 may appear only together with 32: 512 alone returns 0, 544 returns 1,
            // and 0 returns 1.
            if ((dwFeatureCode & 512U) == 0U || (dwFeatureCode & 32U) != 0U)
            {
                if ((dwFeatureCode & 8192U) == 0U || (dwFeatureCode & 32U) != 0U)
                {
                    return 1;
                }
            }
        }
        return 0;
    }

    internal unsafe static int gms(CPC4000App* pThis)
    {
        int result;
        // Compares the word at offset 1156 with a fixed constant and returns 1 only on an exact
        // match.
        if (*(uint*) ((byte*)pThis + 1156) == 4882784U)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }
}
