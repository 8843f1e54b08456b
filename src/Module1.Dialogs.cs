using System;

internal unsafe partial class Module1
{
    /// <summary>Set while the event window is in use; DelayShow clears it on hide unless keepEventWindowInUse is set.</summary>
    internal static int eventWindowInUse;

    /// <summary>Keeps eventWindowInUse set when the event window is hidden (DelayShow).</summary>
    internal static int keepEventWindowInUse;

    /// <summary>The consistency test flags that ConsistentInit stores.</summary>
    internal static int consistentTestFlags;

    /// <summary>The consistency length, vertical and horizontal shifts as fractions (ConsistentInit).</summary>
    internal static double dConsistentLength;

    internal static double dConsistentVShift;

    internal static double dConsistentHShift;

    /// <summary>The event end limits that GetMinMaxEVEnd reports.</summary>
    internal static double dMinEVEnd;

    internal static double dMaxEVEnd;

    /// <summary>Set once the trace-list views' one-time setup has run (OnCreate).</summary>
    internal static int listViewSetupDone;

    /// <summary>
    /// The backscatter coefficient limits that DoDataExchange checks with. Their values are not in the first
    /// commit: the whole double range until the host sets them.
    /// </summary>
    internal static double dMinBSCoef = double.MinValue;

    internal static double dMaxBSCoef = double.MaxValue;

    /// <summary>The analysis page's trace document, through its view as RefreshAndSelect reads it; none without a view.</summary>
    private static CTraceDoc* PageDocument(CAnalysisPage* self)
    {
        int view = *(int*)((nint)self + 164);
        return view == 0 ? null : (CTraceDoc*)GetDocument((CView*)view);
    }

    /// <summary>
    /// Refreshes the page: the members go to the controls and the event list shows the trace's
    /// events after its first (list item i is event i + 1, as SelectEvent counts them), each as its start,
    /// end, loss and reflectance; in mode 3 the event that RefreshAndSelect holds at offset 156 (0 for none) is
    /// selected.
    /// </summary>
    internal static void Refresh(CAnalysisPage* self, int nMode)
    {
        UpdateData((CWnd*)self, 0);
        CTraceDoc* doc = PageDocument(self);
        ResetContent(&self->m_listEvents);
        for (int i = 1; doc != null && i < GetEventCount(&doc->m_trace); i++)
        {
            string text = string.Join(" ", FormatReal(GetEventStart(&doc->m_trace, i), 6), FormatReal(GetEventEnd(&doc->m_trace, i), 6),
                FormatReal(GetEventLoss(&doc->m_trace, i), 6), FormatReal(GetEventReflectance(&doc->m_trace, i), 6));
            fixed (char* p = text)
            {
                AddString(&self->m_listEvents, p);
            }
        }
        if (nMode == 3 && *(int*)((nint)self + 156) != 0)
        {
            SelectEvent(self, *(int*)((nint)self + 156));
        }
    }

    /// <summary>The view's refresh command: the page refresh in mode 3.</summary>
    internal static void Refresh(CAnalysisPage* self)
    {
        Refresh(self, 3);
    }

    /// <summary>The list's double-click (OnDblclkEventList) and the view's edit command: the selected event in the edit-event dialog.</summary>
    internal static void EditEvent(CAnalysisPage* self)
    {
        if (HasSelection(self) != 0)
        {
            WindowTemplates.EditEvent(PageDocument(self), self, GetCurSel(&self->m_listEvents) + 1);
        }
    }

    /// <summary>The Insert action (key 45, the view's command): a new event in the edit-event dialog.</summary>
    internal static void InsertEvent(CAnalysisPage* self)
    {
        WindowTemplates.EditEvent(PageDocument(self), self, 0);
    }

    /// <summary>The Delete action (key 46, the view's command): the selected event leaves the trace.</summary>
    internal static void DeleteEvent(CAnalysisPage* self)
    {
        int nEvent = GetCurSel(&self->m_listEvents) + 1;
        if (nEvent == 0)
        {
            return;
        }
        CT6* trace = &PageDocument(self)->m_trace;
        for (int i = nEvent; i + 1 < trace->m_nEvents; i++)
        {
            *CT6.Event(trace, i) = *CT6.Event(trace, i + 1);
        }
        trace->m_nEvents--;
        RefreshAndSelect(self, nEvent);
    }

    /// <summary>The edit-event dialog's DoDataExchange: its values, the span checked against the trace's other events.</summary>
    internal static void EditEventDataExchange(CEditEvent* self, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1105, (CWnd*)&self->m_comboType);
        DDX_Text(pDX, 1123, &self->m_dStart);
        DDX_Text(pDX, 1124, &self->m_dEnd);
        DDV_EventOverlap(pDX, self->m_dStart, self->m_dEnd, self->m_nEvent, (CTraceDoc*)self->m_pDoc);
        DDX_Text(pDX, 1112, &self->m_dLoss);
        DDX_Text(pDX, 1111, &self->m_dReflectance);
    }

    /// <summary>
    /// The edit-event dialog's OnInitDialog: the controls get the values, the type combo the two
    /// types that ShowTypeControls tells apart (as its items' data), and the slots that ShowTypeControls shows and hides the
    /// start, end, loss and reflectance controls.
    /// </summary>
    internal static int EditEventInitDialog(CEditEvent* self)
    {
        OnInitDialog((CDialog*)self);
        char empty = '\0';
        for (uint type = 1; type <= 2; type++)
        {
            SetItemData(&self->m_comboType, AddString(&self->m_comboType, &empty), type);
        }
        int[] ids = { 1123, 1124, 1112, 1111 };
        for (int i = 0; i < 4; i++)
        {
            *(int*)((nint)self + 400 + 4 * i) = (int)GetDlgItem((CWnd*)self, ids[i]);
        }
        return 1;
    }

    /// <summary>
    /// The edit-event dialog's OK: once its values pass the exchange, the event, edited or new, goes
    /// into the trace in its place by start after the trace's first event; the dialog ends and the
    /// page that opened it shows the trace's events with this one selected. A full trace takes no
    /// new event, and the dialog stays.
    /// </summary>
    internal static void EditEventOK(CEditEvent* self)
    {
        if (UpdateData((CWnd*)self, 1) == 0)
        {
            return;
        }
        CT6* trace = &((CTraceDoc*)self->m_pDoc)->m_trace;
        // A trace that holds CT6.MaxEvents events takes no new one.
        if (self->m_nEvent == 0 && trace->m_nEvents >= CT6.MaxEvents)
        {
            return;
        }
        // The edited event leaves its place, keeping what the dialog does not edit; a new one starts empty.
        CT6Event evt = self->m_nEvent == 0 ? default : *CT6.Event(trace, self->m_nEvent);
        for (int i = self->m_nEvent; i != 0 && i + 1 < trace->m_nEvents; i++)
        {
            *CT6.Event(trace, i) = *CT6.Event(trace, i + 1);
        }
        // It goes in its place by start after the first event; an empty trace gets its first event (at 0 km) too.
        trace->m_nEvents = Math.Max(trace->m_nEvents - (self->m_nEvent == 0 ? 0 : 1), 1) + 1;
        int nEvent = 1;
        while (nEvent < trace->m_nEvents - 1 && GetEventStart(trace, nEvent) <= self->m_dStart)
        {
            nEvent++;
        }
        for (int i = trace->m_nEvents - 1; i > nEvent; i--)
        {
            *CT6.Event(trace, i) = *CT6.Event(trace, i - 1);
        }
        evt.m_dStart = self->m_dStart;
        evt.m_dEnd = self->m_dEnd;
        evt.m_dLoss = self->m_dLoss;
        evt.m_dReflectance = self->m_dReflectance;
        *CT6.Event(trace, nEvent) = evt;
        Win32.EndDialog(Hwnd(self), IDOK);
        if (self->m_pPage != 0)
        {
            RefreshAndSelect((CAnalysisPage*)self->m_pPage, nEvent);
        }
    }

    /// <summary>
    /// A new selection in the event list. The selection is the list box's own state (HasSelection reads it);
    /// nothing more is in the first commit.
    /// </summary>
    internal static void OnSelchangeEventList(CAnalysisPage* self)
    {
    }

    /// <summary>Chooses exception set 0…3 on the page (OnExceptionSet0…OnExceptionSet3) and keeps the choice.</summary>
    internal static void SetExceptionSet(CAuto1BiExceptPage* self, int nSet)
    {
        self->m_nExceptionSet = nSet;
    }

    /// <summary>Chooses exception set 0…3 in the dialog (OnExceptionSet0…OnExceptionSet3) and keeps the choice.</summary>
    internal static void SetExceptionSet(CExceptionDlg* self, int nSet)
    {
        self->m_nExceptionSet = nSet;
    }

    /// <summary>
    /// After a check box of the batch dialog changes (OnClickedCheck1…OnClickedCheck11): the controls' state is taken into
    /// the members.
    /// </summary>
    internal static void UpdateControls(CDialogBatchTraceProc* self)
    {
        UpdateData((CWnd*)self, 1);
    }

    /// <summary>After the dialog starts (OnInitDialog) or a choice changes (OnClickedOption1, OnClickedOption2), as UpdateControls.</summary>
    internal static void UpdateControls(CDlgApplyFASTemplate* self)
    {
        UpdateData((CWnd*)self, 1);
    }

    /// <summary>
    /// After the event changes (SetCurrentEvent, ReconstructTrace…ShowEvents): the texts at 244…256 take the event's start, end,
    /// loss and reflectance, in the order of the event's own values, and go to the controls.
    /// </summary>
    internal static void UpdateControls(CEventWindow* self)
    {
        CTraceDoc* doc = (CTraceDoc*)*(int*)((nint)self + 212);
        int nEvent = *(int*)((nint)self + 216);
        if (doc != null)
        {
            double[] values = { GetEventStart(&doc->m_trace, nEvent), GetEventEnd(&doc->m_trace, nEvent), GetEventLoss(doc, nEvent), GetEventReflectance(doc, nEvent) };
            for (int i = 0; i < 4; i++)
            {
                CString.Set((CString*)((nint)self + 244 + 4 * i), FormatReal(values[i], 6));
            }
        }
        UpdateData((CWnd*)self, 0);
    }

    /// <summary>
    /// An index of refraction is at least 1, that of a vacuum. The range check and its message are
    /// DDV_MinMaxDouble's.
    /// </summary>
    internal static void DDV_IOR(CDataExchange* pDX, double value)
    {
        DDV_MinMaxDouble(pDX, &value, 1d, double.MaxValue);
    }

    internal static void DDV_BackScatterCoef(CDataExchange* pDX, double value, double dMin, double dMax)
    {
        DDV_MinMaxDouble(pDX, &value, dMin, dMax);
    }

    /// <summary>
    /// When saving, a name holding a character that Windows does not allow in a file name (control
    /// characters and \ / : * ? " &lt; &gt; |) shows MFC's invalid file name prompt (0xF100) and fails.
    /// </summary>
    internal static void DDV_FilenameConv(CDataExchange* pDX, CString* str)
    {
        if (*(int*)pDX == 0)
        {
            return;
        }
        foreach (char c in CString.Get(str))
        {
            if (c < 32 || "\\/:*?\"<>|".IndexOf(c) >= 0)
            {
                FailFilename(pDX);
            }
        }
    }

    /// <summary>
    /// When saving, a name that Windows reserves (a device name such as CON or LPT1, with or
    /// without an extension) or that ends in a space or a period fails as DDV_FilenameConv does.
    /// </summary>
    internal static void DDV_FilenameConv2(CDataExchange* pDX, CString* str)
    {
        if (*(int*)pDX == 0)
        {
            return;
        }
        string name = CString.Get(str);
        string stem = name.Split('.')[0].TrimEnd(' ').ToUpperInvariant();
        bool reserved = stem == "CON" || stem == "PRN" || stem == "AUX" || stem == "NUL"
            || (stem.Length == 4 && (stem.StartsWith("COM") || stem.StartsWith("LPT")) && stem[3] >= '1' && stem[3] <= '9');
        if (reserved || name.EndsWith(" ") || name.EndsWith("."))
        {
            FailFilename(pDX);
        }
    }

    private static void FailFilename(CDataExchange* pDX)
    {
        AfxMessageBox(0xF100u, 0u, uint.MaxValue);
        Fail(pDX);
    }

    /// <summary>
    /// The float exchange of DDX_Double: saving parses the control's text into the double at pData
    /// (DDX_Text's parse and failure); loading shows the value with nSizeGcvt significant digits,
    /// as "%.*g" does.
    /// </summary>
    internal static void TextFloatFormat(CDataExchange* pDX, int nIDC, void* pData, double value, int nSizeGcvt)
    {
        if (*(int*)pDX != 0)
        {
            DDX_Text(pDX, nIDC, (double*)pData);
            return;
        }
        CString text;
        CString.Set(&text, FormatReal(value, nSizeGcvt));
        DDX_Text(pDX, nIDC, &text);
    }
}
