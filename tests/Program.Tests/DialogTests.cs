/*
 * Tests the program's dialogs against the stub window table. Each test opens a dialog object
 * through WindowTemplates, writes members at fixed offsets or sets fields on its child controls,
 * then runs UpdateData, OnInitDialog, OnOK or a handler and checks the other side. UpdateData with
 * 0 moves members into controls and with 1 moves controls back into members, answering 0 when a
 * range check fails. A failed check leaves focus on a control, so those tests clear it with
 * SetFocus(0). The tests share the static window table and Module1 globals, which is why they sit
 * in one xUnit collection that does not run in parallel.
 */
using System;
using Xunit;

[Collection("Win32")]
public unsafe class DialogTests
{
    /// <summary>Opens a window of type T as the start does; h is its window.</summary>
    static T* Open<T>(out int h) where T : unmanaged
    {
        // The window handle is read from 32 bytes into the opened object, and the helpers below
        // look up child controls under it.
        T* d = (T*)WindowTemplates.Open(typeof(T).Name, 0, 0);
        h = *(int*)((nint)d + 32);
        return d;
    }

    static Win32Window C(int h, int id) => Win32.Get(Win32.FindChild(h, id));
    /// <summary>
    /// Children come back in creation order, so this is the control created right after the one
    /// with the id; it is used for a control the tests reach only through its neighbour's id.
    /// </summary>
    static Win32Window Next(int h, int id) => Win32.Children(h)[Win32.Children(h).IndexOf(C(h, id)) + 1];
    static ref T At<T>(void* d, int offset) where T : unmanaged => ref *(T*)((nint)d + offset);
    static string Str(void* d, int offset) => CString.Get((CString*)((nint)d + offset));
    static void SetStr(void* d, int offset, string s) => CString.Set((CString*)((nint)d + offset), s);

    static CDialogBatchTraceProc* Batch(out int h)
    {
        var d = Open<CDialogBatchTraceProc>(out h);
        // Every batch test starts from the same doubles at 192 and 232, set before any exchange.
        At<double>(d, 192) = 1.5;
        At<double>(d, 232) = 1;
        return d;
    }

    [Fact]
    public void J18_DataExchange_BatchDialogMovesEachKindBothWays()
    {
        var d = Batch(out int h);
        At<int>(d, 148) = 1;
        SetStr(d, 160, "in");
        At<double>(d, 168) = 2.5;
        At<int>(d, 184) = 1;
        At<int>(d, 224) = 1;
        At<uint>(d, 248) = 7;
        // Loading puts the int at 148 into a check box and the string and double into texts (2.5
        // shows as "2.5"). The 1 at 184 checks the second of two buttons, so 1190 reads 0 and Next
        // reads 1. The int at 224 becomes a list selection, and the uint at 248 becomes text.
        Assert.Equal(1, Module1.UpdateData((CWnd*)d, 0));
        Assert.Equal(new object[] { 1, "in", "2.5", 0, 1, 1, "7" },
            new object[] { C(h, 1140).Check, C(h, 1180).Text, C(h, 1169).Text, C(h, 1190).Check, Next(h, 1190).Check, C(h, 1210).CurSel, C(h, 1223).Text });

        C(h, 1140).Check = 0;
        C(h, 1180).Text = "out";
        C(h, 1169).Text = "3.25";
        C(h, 1190).Check = 1;
        Next(h, 1190).Check = 0;
        C(h, 1210).CurSel = 0;
        C(h, 1223).Text = "63";
        // Saving reverses each kind: the first of the two buttons checked gives 0 at 184, and "63"
        // parses to 63u.
        Assert.Equal(1, Module1.UpdateData((CWnd*)d, 1));
        Assert.Equal(new object[] { 0, "out", 3.25, 0, 0, 63u },
            new object[] { At<int>(d, 148), Str(d, 160), At<double>(d, 168), At<int>(d, 184), At<int>(d, 224), At<uint>(d, 248) });
    }

    [Fact]
    public void J18_EveryWindow_ExchangesWithItsTemplate()
    {
        // Every named template is opened through the program's own Open command against a
        // one-event trace, and the newest window of that type is then loaded; an unchanged
        // message-box count shows that no exchange reported an error.
        CTraceListFrame frame = Program.OpenWindow(new[] { WindowTests.TraceFile("j18.trc", "Event 0 0 0 0 N") });
        int shown = Win32.MessageBoxes.Count;
        foreach (string name in WindowTemplates.Names)
        {
            Assert.True(Program.Execute(frame, "Open " + name, System.IO.TextWriter.Null));
            Assert.Equal(1, Module1.UpdateData((CWnd*)WindowTemplates.Windows.FindLast(w => w.Type.Name == name).Image, 0));
        }
        Assert.Equal(shown, Win32.MessageBoxes.Count);
    }

    [Fact]
    public void J18_DataExchange_ControlsAndDoubleFormat()
    {
        // DDX_Control binds the wrapper once; OnOK then reads the bound spin (the preferences).
        var d = Open<CPreferencesAnalysis>(out int h);
        d->m_nEELforORL = 5;
        d->m_dAttProgThr = -20;
        d->m_nRefMaxCorrectn = 10;
        Assert.Equal(1, Module1.UpdateData((CWnd*)d, 0));
        // The wrapper at 644 holding the handle of control 1145 shows the binding happened during
        // loading.
        Assert.Equal(Win32.FindChild(h, 1145), At<int>(d, 644));
        C(h, 1145).Pos = 300;
        C(h, 1149).Pos = 12;
        // OnOK takes the positions set directly on controls 1145 and 1149, so m_nSelect and
        // m_nSmpRing get 300 and 12 whatever was loaded.
        Module1.OnOK(d);
        Assert.Equal((300, 12), (d->m_nSelect, d->m_nSmpRing));

        double v = 12345;
        // Loading 12345 with 3 as the last argument shows "1.23e+04", three significant digits in
        // exponent form; saving then parses "2.5" back into v.
        Module1.DDX_Double((CDataExchange*)new CDataExchange(CWnd.FromHandle(h), 0).m_pThis, 1364, &v, 3);
        Assert.Equal("1.23e+04", C(h, 1364).Text);
        C(h, 1364).Text = "2.5";
        Module1.DDX_Double((CDataExchange*)new CDataExchange(CWnd.FromHandle(h), 1).m_pThis, 1364, &v, 3);
        Assert.Equal(2.5, v);
    }

    /// <summary>Each DDV rule of DoDataExchange at its boundary: saving fails past it, with focus on its control.</summary>
    [Theory]
    [InlineData(1223, "63", 1)]
    [InlineData(1223, "64", 0)]
    [InlineData(1521, "-0.5", 0)]
    [InlineData(1161, "0.99", 0)]
    [InlineData(1307, "2.01", 0)]
    [InlineData(1307, "0.49", 0)]
    [InlineData(1169, "x", 0)]
    public void J18_BatchRanges_FailOnSaveOnly(int id, string text, int ok)
    {
        // The globals are narrowed to 0.5..2 for the 1307 cases, where 0.49 and 2.01 fall just
        // outside. The finally block puts back the widest range and clears focus, so later tests
        // see no bound and no stale focus.
        Module1.dMinBSCoef = 0.5;
        Module1.dMaxBSCoef = 2;
        try
        {
            var d = Batch(out int h);
            Module1.UpdateData((CWnd*)d, 0);
            C(h, id).Text = text;
            // For control 1223, "63" passes and "64" fails. A failing save leaves focus on that
            // control, while a passing save leaves it elsewhere.
            Assert.Equal(ok, Module1.UpdateData((CWnd*)d, 1));
            Assert.Equal(ok == 0, Win32.Focus == Win32.FindChild(h, id));
            // Loading after a failed save still answers 1, because the range checks run only when
            // saving.
            Assert.Equal(1, Module1.UpdateData((CWnd*)d, 0));
        }
        finally
        {
            Module1.dMinBSCoef = double.MinValue;
            Module1.dMaxBSCoef = double.MaxValue;
            Win32.SetFocus(0);
        }
    }

    /// <summary>DoDataExchange's int, float and double ranges and its file name checks, which its flag at 168 skips.</summary>
    [Theory]
    [InlineData(0, 1374, "0", 0)]
    [InlineData(0, 1269, "0.0009", 0)]
    [InlineData(0, 1503, "5.01", 0)]
    [InlineData(0, 1354, "trace 1.sor", 1)]
    [InlineData(0, 1354, "a:b", 0)]
    [InlineData(0, 1354, "com1.txt", 0)]
    [InlineData(0, 1354, "name.", 0)]
    [InlineData(1, 1354, "a:b", 1)]
    public void J18_GeneralPageRanges_FailOnSaveOnly(int skipNames, int id, string text, int ok)
    {
        var d = Open<CAuto1BiGeneralPage>(out int h);
        // A 1 at 168 skips the name checks, so "a:b" passes. With 0, a colon, a device name such
        // as com1 and a trailing dot each fail, while a space and an inner dot pass.
        At<int>(d, 168) = skipNames;
        At<int>(d, 196) = 1;
        At<float>(d, 200) = 1;
        Module1.UpdateData((CWnd*)d, 0);
        C(h, id).Text = text;
        Assert.Equal(ok, Module1.UpdateData((CWnd*)d, 1));
        Assert.Equal(1, Module1.UpdateData((CWnd*)d, 0));
        Win32.SetFocus(0);
    }

    [Fact]
    public void J18_PrintSpec_CountTakenOnlyWhenGiven()
    {
        var d = Open<CBiDirPrintSpec>(out int h);
        At<float>(d, 152) = 1;
        At<int>(d, 200) = 5;
        Module1.UpdateData((CWnd*)d, 0);
        // Saving right after loading leaves the count at 200 at 5.
        Assert.Equal(1, Module1.UpdateData((CWnd*)d, 1));
        Assert.Equal(5, At<int>(d, 200));
        C(h, 1276).Text = "12";
        Assert.Equal(1, Module1.UpdateData((CWnd*)d, 1));
        // "12" is taken into both the int at 200 and the string at 176, and "10000" then fails the
        // save.
        Assert.Equal((12, "12"), (At<int>(d, 200), Str(d, 176)));
        C(h, 1276).Text = "10000";
        Assert.Equal(0, Module1.UpdateData((CWnd*)d, 1));
        Win32.SetFocus(0);
    }

    [Fact]
    public void J19_BatchTraceProc_ChecksPanelsAndTable()
    {
        var d = Batch(out int h);
        Module1.UpdateData((CWnd*)d, 0);
        C(h, 1186).Check = 1;
        // OnClickedCheck2 copies the check of box 1186 into the int at 152.
        Module1.OnClickedCheck2(d);
        Assert.Equal(1, At<int>(d, 152));
        int* ids = stackalloc int[] { 1169, 1165 };
        // With 0, ShowControls hides the 2 listed controls and leaves unlisted ones such as 1161
        // visible.
        Module1.ShowControls(d, 0, 2, ids);
        Assert.Equal((false, false, true), (C(h, 1169).Visible, C(h, 1165).Visible, C(h, 1161).Visible));
        Module1.SetType(d, 3);
        At<int>(d, 224) = 2;
        At<int>(d, 312) = 77;
        // SetType stores 3 at 300. With 2 at 224, GetSelectedValue answers the 77 stored at 312.
        Assert.Equal((3, 77), (At<int>(d, 300), Module1.GetSelectedValue(d)));
    }

    [Fact]
    public void J19_ApplyFASTemplate_InitShowsValuesThenChoicesAreTaken()
    {
        var d = Open<CDlgApplyFASTemplate>(out int h);
        At<int>(d, 152) = 1;
        At<float>(d, 160) = 150;
        // OnInitDialog loads the members: the 1 at 152 checks the control after 1134, and 150 at
        // 160 shows as "150".
        Assert.Equal(1, Module1.OnInitDialog(d));
        Assert.Equal((1, "150"), (Next(h, 1134).Check, C(h, 1214).Text));
        C(h, 1205).Check = 1;
        Module1.OnClickedOption1(d);
        Assert.Equal(1, At<int>(d, 148));
        int id = 1214;
        Module1.ShowControls(d, 0, 1, &id);
        Assert.False(C(h, 1214).Visible);
    }

    [Fact]
    public void J19_DirectorySelect_PreselectsPathWhenInitialized()
    {
        var d = Open<CDirectorySelect>(out _);
        int browse = At<int>(d, 560);
        SetStr(d, 552, "C:\\traces");
        // Message 2 (BFFM_SELCHANGED) leaves the browse window's text empty, and message 1
        // (BFFM_INITIALIZED) puts the path stored at 552 into it; the lParam is the dialog object.
        Module1.BrowseCallbackProc((HWND__*)browse, 2, 0, (int)d);
        Assert.Equal("", Win32.Get(browse).Text);
        Module1.BrowseCallbackProc((HWND__*)browse, 1, 0, (int)d);
        Assert.Equal("C:\\traces", Win32.Get(browse).Text);
    }

    [Fact]
    public void J19_ExceptionSets_ChosenAndLabelled()
    {
        var page = Open<CAuto1BiExceptPage>(out _);
        var dlg = Open<CExceptionDlg>(out _);
        Module1.OnExceptionSet2(page);
        Module1.OnExceptionSet3(dlg);
        Assert.Equal((2, 3), (page->m_nExceptionSet, dlg->m_nExceptionSet));
        var ex = (CExcpt*)Module1.@new((uint)sizeof(CExcpt));
        CString label;
        CString.Set(&label, "old");
        Assert.Equal(1, Module1.GetSetLabel(ex, 3, &label));
        // GetSetLabel answers 1 for set 3 and 0 for set 4, and after the call with 4 the label
        // reads empty.
        Assert.Equal(0, Module1.GetSetLabel(ex, 4, &label));
        Assert.Equal("", CString.Get(&label));
    }

    [Fact]
    public void J19_PreferenceDisplay_TypesAndMode()
    {
        var d = Open<CPreferenceDisplay>(out _);
        Module1.OnRelReflType3(d);
        Module1.OnAbsReflType4(d);
        Assert.Equal((3, 4), ((int)d->m_RelReflType, (int)d->m_AbsReflType));
        // Toggling switches to RefMode and resets both types from 3 and 4 to Point; a second
        // toggle returns to NewMode.
        Module1.OnToggleReflMode(d);
        Assert.Equal((ReflMode.RefMode, ReflType.Point, ReflType.Point), (d->m_ReflMode, d->m_RelReflType, d->m_AbsReflType));
        Module1.OnToggleReflMode(d);
        Assert.Equal(ReflMode.NewMode, d->m_ReflMode);
    }

    [Fact]
    public void J19_PreferencePages_PackedFormatsAndPlaces()
    {
        var d = Open<CPreferencesTimeDate>(out int h);
        d->m_nDateTimeFormat = 3;
        d->m_nDateFormat = 1;
        Module1.OnInitDialog(d);
        // Format 3 checks box 1134 and the control after 1132, and date format 1 checks the
        // control after 1135.
        Assert.Equal((1, 1, 1), (Next(h, 1132).Check, Next(h, 1135).Check, C(h, 1134).Check));
        C(h, 1134).Check = 0;
        Module1.UpdateData((CWnd*)d, 1);
        Module1.OnOK(d);
        // Clearing 1134 and saving turns format 3 into 2, so 1134 carries the low bit of the
        // packed value.
        Assert.Equal((2, 1), (d->m_nDateTimeFormat, d->m_nDateFormat));

        var p6 = Open<CPreferenceP6PMT>(out int h6);
        Module1.SetP6DBDecimalPlaces(p6, 2);
        Module1.UpdateData((CWnd*)p6, 0);
        Assert.Equal(1, Next(h6, 1132).Check);
        C(h6, 1132).Check = 1;
        Next(h6, 1132).Check = 0;
        Module1.UpdateData((CWnd*)p6, 1);
        // Setting 2 places checks the control after 1132; checking 1132 instead and saving reads
        // back as 1 place.
        Assert.Equal(1, Module1.GetP6DBDecimalPlaces(p6));

        var u = Open<CPreferencesUnits>(out int hu);
        u->m_fUnits = 1;
        Module1.OnInitDialog(u);
        Assert.Equal(1, Next(hu, 1060).Check);
    }

    [Fact]
    public void J19_PrintWhat_MarginsPanelsAndOK()
    {
        var d = Open<CPrintWhatDlg>(out int h);
        d->SetTopMarginOffset(29);
        d->SetLeftMarginOffset(7);
        Assert.Equal((29, 7), (d->GetTopMarginOffset(), d->GetLeftMarginOffset()));
        Module1.HidePanel(d, 1);
        Module1.HidePanel(d, 5);
        Module1.SetPrintFormat(d, 1);
        Assert.Equal(1, Module1.OnInitDialog(d));
        // After init with panels 1 and 5 hidden and print format 1, control 1143 is hidden, 1144
        // is shown and the control after 1170 is checked.
        Assert.Equal((false, true, 1), (C(h, 1143).Visible, C(h, 1144).Visible, Next(h, 1170).Check));
        C(h, 1299).Text = "7";
        Module1.OnOK(d);
        // With "7" in 1299, OnOK keeps the dialog visible, so the value was refused.
        Assert.True(Win32.Get(h).Visible);
        C(h, 1299).Text = "6";
        Next(h, 1170).Check = 0;
        Module1.OnOK(d);
        // With "6", OnOK hides the dialog; with the control after 1170 cleared, the print format
        // reads -1 and the plot start reads 6.0.
        Assert.Equal((false, -1, 6.0), (Win32.Get(h).Visible, Module1.GetPrintFormat(d), d->m_dPlotStart));
        Win32.SetFocus(0);

        // The print view page's first activation (at its start) keeps its controls; later ones reload them.
        var v = Open<CPrintViewPage>(out int hv);
        v->m_nPrintVPlotOptions = 1;
        Assert.Equal(0, Next(hv, 1155).Check);
        Module1.OnSetActive(v);
        Assert.Equal(1, Next(hv, 1155).Check);
    }

    [Fact]
    public void J19_Upgrade_EditedTextMarksResult()
    {
        var d = Open<CDlgUpgrade>(out int h);
        SetStr(d, 148, "A");
        SetStr(d, 152, "B");
        SetStr(d, 164, "A");
        SetStr(d, 160, "B");
        Module1.UpdateData((CWnd*)d, 0);
        Module1.gjk(d);
        // Right after loading, gjk leaves gmh at 0; editing 1248 to "C" makes it all ones.
        Assert.Equal(0u, Module1.gmh(d));
        C(h, 1248).Text = "C";
        Module1.gjk(d);
        Assert.Equal(uint.MaxValue, Module1.gmh(d));
    }
}
