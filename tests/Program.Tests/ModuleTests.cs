/*
 * Exercises Module1's routines directly on raw memory images. Each test allocates a structure with
 * the module's own allocator, writes named fields or ints at byte offsets, calls a routine and
 * reads the image back. The tests cover licence checks, report paging and printing, power-meter
 * values, checksums and buffer callbacks, time and statistics helpers, archives and linked lists,
 * drawing wrappers, and module start-up and shut-down. Several routines keep process-wide static
 * state, so the tests that change it put it back in finally blocks.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

/// <summary>
/// The Win32 collection keeps xUnit from running this class alongside the other classes of that
/// collection, which use the same Module1 statics and simulated windows.
/// </summary>
[Collection("Win32")]
public unsafe class ModuleTests
{
    private static T* New<T>() where T : unmanaged => (T*)Module1.@new((uint)sizeof(T));

    // ---- licence features ----

    [Fact]
    public void J20_LicenceFeatures_FreshImageGrantsNoFeatureAndIsUnregistered()
    {
        // gms and gmo are read straight after allocation, with no field written, so the expected
        // zeros come from the image as allocated.
        CPC4000App* app = New<CPC4000App>();
        Assert.Equal(0, Module1.gms(app));
        Assert.All(new uint[] { 32, 512, 8192 }, f => Assert.Equal(0, Module1.gmo(app, f)));
    }

    [Fact]
    public void J20_Rules_AllOnesMaskAndBadCodeBitsRefuse()
    {
        // Every bit of the int at byte 1152 is set, yet gmo still refuses feature 32.
        // ValidFeatureCode also rejects 1, 512 and 8192, so a full mask alone grants nothing.
        CPC4000App* app = New<CPC4000App>();
        *(uint*)((byte*)app + 1152) = uint.MaxValue;
        Assert.Equal(0, Module1.gmo(app, 32));
        Assert.All(new uint[] { 1, 512, 8192 }, c => Assert.Equal(0, Module1.ValidFeatureCode(c)));
    }

    // ---- reports ----

    [Fact]
    public void J21_Reports_PageIndexStoresAndRestoresPageStarts()
    {
        // The CFBRACPT image is handed over as its CReportBase part, and the page-index routines
        // work only through that part.
        CReportBase* rep = (CReportBase*)New<CFBRACPT>();
        // Each AddPageStart call appends one entry of five ints, so these two calls make a count
        // of 2.
        Module1.AddPageStart(rep, 0, 1, 2, 3, 4);
        Module1.AddPageStart(rep, 5, 6, 7, 8, 9);
        Assert.Equal(2, Module1.GetPageIndexCount(rep));
        int t, a, b, c, d;
        // Page numbers are 1-based, so page 2 returns the second entry, 5 to 9.
        Module1.GetPageStart(rep, 2, &t, &a, &b, &c, &d);
        Assert.Equal(new[] { 5, 6, 7, 8, 9 }, new[] { t, a, b, c, d });
        // Page 0 and page 3, one past the count, both come back as -1 followed by four zeros
        // rather than failing.
        foreach (int page in new[] { 0, 3 })
        {
            Module1.GetPageStart(rep, page, &t, &a, &b, &c, &d);
            Assert.Equal(new[] { -1, 0, 0, 0, 0 }, new[] { t, a, b, c, d });
        }
        // DeletingDestruct returns the pointer it was given and leaves the page index empty, so
        // the count drops to 0.
        Assert.Equal((nint)rep, (nint)Module1.DeletingDestruct(rep, 0));
        Assert.Equal(0, Module1.GetPageIndexCount(rep));
    }

    [Fact]
    public void J21_Rules_PrintingStopsAfterTheLastPageAndTablesKeepWidowsAndOrphans()
    {
        CReportBase* rep = New<CReportBase>();
        CPrintInfo* info = New<CPrintInfo>();
        // Sets the page count and current page, then lets OnPrepareDC decide whether printing goes
        // on; the DC argument is null in every call.
        bool Continues(int count, uint page)
        {
            rep->m_nPageCount = count;
            info->m_nCurPage = page;
            Module1.OnPrepareDC(rep, null, info);
            return info->m_bContinuePrinting != 0;
        }
        // Page 2 of 2 continues and page 3 of 2 stops. A count of -1 lets page 3 continue, so a
        // negative count sets no last page.
        Assert.True(Continues(2, 2));
        Assert.False(Continues(2, 3));
        Assert.True(Continues(-1, 3));
        rep->m_nCurrentLeftMarginPct = 50;
        TABLE_FIELD_DEF* fields = stackalloc TABLE_FIELD_DEF[2];
        fields[0].nLen = fields[1].nLen = 15;
        // With a 50 percent left margin, two fields of length 15 give a table width of 14.
        Assert.Equal(14, Module1.GetTableWidth(rep, 2, fields));
        // FitTableLines is traced with 12 lines in all and limits 4 and 3. When all 12 fit, all 12
        // are placed. When 10 fit, it places 9, so that 3 lines rather than 2 go to the next page.
        // When only 3 fit, fewer than 4, it places none.
        Assert.Equal(12, Module1.FitTableLines(rep, 12, 12, 4, 3));
        Assert.Equal(9, Module1.FitTableLines(rep, 10, 12, 4, 3));
        Assert.Equal(0, Module1.FitTableLines(rep, 3, 12, 4, 3));
    }

    [Fact]
    public void J21_Rules_ExportFileKeptThroughTheGcRoot()
    {
        CReportBase* rep = New<CReportBase>();
        // The export-file root is constructed as a StringRoot before SetExportFile and destructed
        // at the end, pairing the two calls.
        Module1.Construct((StringRoot*)&rep->m_ExportFile);
        var file = new FileInfo("export.txt");
        Module1.SetExportFile(rep, file);
        // A full collection runs while the root holds the FileInfo, and GetTarget must still
        // return the very same instance afterwards.
        GC.Collect();
        Assert.Same(file, Module1.GetTarget(&rep->m_ExportFile));
        Module1.Destruct((StringRoot*)&rep->m_ExportFile);
    }

    [Fact]
    public void J21_Rules_StatisticsOnlyAfterTheThumbTraceAndTextGroups()
    {
        CFBRACPT* rep = New<CFBRACPT>();
        SCMM_DEF* s = New<SCMM_DEF>();
        // The four arguments set the sum, the count, the minimum and the maximum. Starting at 1e9
        // and -1e9 lets the first value replace both bounds.
        Module1.InitSCMM(s, 0, 0, 1e9, -1e9);
        rep->m_nTraceIndex = 1;
        // With m_nTraceIndex 1 past m_nThumbTraceIndex 0, the values 3 and 5 are counted.
        Module1.UpdateSCMM(rep, 3, s);
        Module1.UpdateSCMM(rep, 5, s);
        // Once both indices are 1, the value 100 is left out. The sum stays 3 + 5 = 8, the count
        // at byte 8 stays 2, the minimum is 3 and the maximum 5.
        rep->m_nThumbTraceIndex = 1;
        Module1.UpdateSCMM(rep, 100, s);
        double* v = (double*)s;
        Assert.Equal(new[] { 8.0, 3, 5 }, new[] { v[0], v[2], v[3] });
        Assert.Equal(2, *(int*)((byte*)s + 8));
        var text = new CTextBuffer();
        // On a new buffer, GroupOfLinesCol2 with 3 leaves a line count of 3.
        Module1.GroupOfLinesCol2(text, 3);
        Assert.Equal(3, Module1.GetLineCount(text));
    }

    [Fact]
    public void J21_Rules_ExceptionBufferOnlyWithItsFlagAndReleasedOnce()
    {
        CExcpt* ex = New<CExcpt>();
        CTrcElementPtrList* traces = New<CTrcElementPtrList>();
        // The trace list holds one element, given as the bare pointer value 44.
        Module1.AddTail(traces, (CTrcListElement*)44);
        *(int*)((byte*)ex + 236) = 7;
        // With the int at byte 228 unset, AllocateTraceBuffer leaves the pointer at byte 232 at 0
        // and resets the 7 written at byte 236 to 0.
        Module1.AllocateTraceBuffer(ex, traces);
        Assert.Equal(0, *(int*)((byte*)ex + 232));
        Assert.Equal(0, *(int*)((byte*)ex + 236));
        *(int*)((byte*)ex + 228) = 1;
        // With byte 228 set to 1, a buffer is allocated and its pointer stored at byte 232.
        Module1.AllocateTraceBuffer(ex, traces);
        Assert.NotEqual(0, *(int*)((byte*)ex + 232));
        // FreeTraceBuffer clears the pointer, and a second call on the cleared pointer is
        // accepted.
        Module1.FreeTraceBuffer(ex);
        Assert.Equal(0, *(int*)((byte*)ex + 232));
        Module1.FreeTraceBuffer(ex);
    }

    // ---- power meter ----

    private static double[] Values(int perItem, int raw, short chars, float v0, float v1)
    {
        // Builds a document whose item 1 has all four exponents at 1 and the two given readings,
        // and returns the four values GetItemValues produces for it.
        CPowerMeterDoc* doc = New<CPowerMeterDoc>();
        // m_nValuesPerItem decides how many of the four output slots carry readings. With 3, the
        // third slot is 0 and the fourth -999.99; with 1, the second slot is -999.99.
        doc->m_nValuesPerItem = perItem;
        doc->m_bRawValues = raw;
        VALUE_ITEM_IN_FILE* item = &doc->m_VIIF[1];
        item->sPEValue_Characteristics = chars;
        item->sPEe = item->sPEe_R = item->sPEe_L = item->sPEe_G = 1;
        item->fnPEVal = v0;
        item->fnPEVal_R = v1;
        // GetItemValues writes four doubles, so the buffer holds exactly 4.
        double* values = stackalloc double[4];
        Module1.GetItemValues(doc, 1, values);
        return new[] { values[0], values[1], values[2], values[3] };
    }

    [Fact]
    public void J22_PowerMeter_ItemValuesAndStepping()
    {
        // With three values per item, the output is the readings 1.5 and 2.5, then 0 for the unset
        // third reading and -999.99 for the slot past the count.
        Assert.Equal(new[] { 1.5, 2.5, 0, -999.99 }, Values(3, 0, 0, 1.5f, 2.5f));
        // The view comes from the window templates, so its int at byte 116 already holds the
        // document that the report part below uses.
        CPowerMeterView* view = (CPowerMeterView*)WindowTemplates.Open("CPowerMeterView", 0, 0);
        // From item 0, two steps forward and one back leave item 1. Two more steps back stop at 0
        // instead of going below it.
        Module1.OnNext(view);
        Module1.OnNext(view);
        Module1.OnPrevious(view);
        Assert.Equal(1, view->m_nCurrentItem);
        Module1.OnPrevious(view);
        Module1.OnPrevious(view);
        Assert.Equal(0, view->m_nCurrentItem);
        CPMRPT* rep = New<CPMRPT>();
        CPowerMeterDoc* doc = (CPowerMeterDoc*)*(int*)((byte*)view + 116);
        doc->m_nElapsedTime = 42;
        // SetPMDoc stores the document pointer in the report, and GetElapsedTime then reads 42
        // through the stored pointer.
        Module1.SetPMDoc(rep, doc);
        Assert.Equal(42, Module1.GetElapsedTime(rep->m_pPMDoc));
    }

    /// <summary>
    /// Zero readings are decoded by the characteristics word. 0x800F turns both into 888.88 and
    /// 0x800C into -888.88. A word without the top bit leaves 0, raw values stay 0 whatever the
    /// word, and with one value per item the second slot is -999.99.
    /// </summary>
    [Theory]
    [InlineData(2, 0, unchecked((short)0x800F), 888.88, 888.88)]
    [InlineData(2, 0, unchecked((short)0x800C), -888.88, -888.88)]
    [InlineData(2, 0, 0x000F, 0, 0)]
    [InlineData(2, 1, unchecked((short)0x800F), 0, 0)]
    [InlineData(1, 0, unchecked((short)0x800F), 888.88, -999.99)]
    public void J22_Rules_ZeroValuesStandForOverAndUnderRange(int perItem, int raw, short chars, double v0, double v1)
    {
        double[] values = Values(perItem, raw, chars, 0, 0);
        Assert.Equal(new[] { v0, v1 }, new[] { values[0], values[1] });
    }

    // ---- checksums, buffers, time, statistics ----

    [Fact]
    public void J23_Checksums_Crc16AndCopyCallbacks()
    {
        // The parameter block holds its buffers in int slots: they live in the arena.
        byte* p = (byte*)Module1.@new(16), dst = p + 11, buf = (byte*)Module1.@new(4);
        // The nine ASCII digits fill bytes 0 to 8. dst starts at byte 11, just past the 11 bytes
        // the CRC covers.
        System.Text.Encoding.ASCII.GetBytes("123456789", new Span<byte>(p, 9));
        // Two zero bytes appended give the XMODEM CRC of the message.
        Assert.Equal(0x31C3, Module1.crc16((sbyte*)p, 11));
        Assert.Equal(0, Module1.crc16((sbyte*)p, 0));
        // The parameter block is read as ints. Slot 0 holds the source pointer, slot 1 the
        // destination pointer and slot 2 the 5 bytes left to read; slot 4 is set to 4, and slot 3
        // ends at 8.
        int* f = (int*)New<CCompParams>();
        f[0] = (int)(nint)p;
        f[1] = (int)(nint)dst;
        f[2] = 5;
        f[4] = 4;
        uint n = 4;
        // ReadBuf takes up to 4 of the 5 bytes left, then the last 1, then 0 once the source is
        // used up.
        Assert.Equal(4u, Module1.ReadBuf((sbyte*)buf, &n, f));
        // WriteBuf advances the destination pointer in slot 1, so its distance from dst gives what
        // was written.
        Module1.WriteBuf((sbyte*)buf, &n, f);
        Assert.Equal(1u, Module1.ReadBuf((sbyte*)buf, &n, f));
        Assert.Equal(0u, Module1.ReadBuf((sbyte*)buf, &n, f));
        // The fifth byte was read, but the write after the empty third read adds nothing, so only
        // 1234 reaches the destination.
        Module1.WriteBuf((sbyte*)buf, &n, f);
        Assert.Equal("1234", System.Text.Encoding.ASCII.GetString(dst, f[1] - (int)(nint)dst));
        Assert.Equal(8, f[3]);
    }

    [Fact]
    public void J23_Rules_TimeShiftStatisticsAndBitLength()
    {
        // tz is the local standard offset with its sign turned, in seconds.
        int tz = -(int)TimeZoneInfo.Local.BaseUtcOffset.TotalSeconds;
        // UTCAdjustAdd adds tz and subtracts a fixed 28800. UTCAdjustSub undoes it, so the round
        // trip returns 1000000.
        Assert.Equal(1000000 + tz - 28800, Module1.UTCAdjustAdd(1000000));
        Assert.Equal(1000000, Module1.UTCAdjustSub(Module1.UTCAdjustAdd(1000000)));
        // For the negative time -100000, both directions return 1.
        Assert.Equal(1, Module1.UTCAdjustAdd(-100000));
        Assert.Equal(1, Module1.UTCAdjustSub(-100000));
        // Month 12 is past December, so mktime normalises the date to 1 January 1971 and writes
        // the year back as 71. The expected value is that local midnight in seconds since the Unix
        // epoch.
        tm t = new tm { tm_year = 70, tm_mon = 12, tm_mday = 1 };
        var local = new DateTime(1971, 1, 1);
        Assert.Equal((long)(local - TimeZoneInfo.Local.GetUtcOffset(local) - DateTime.UnixEpoch).TotalSeconds, Module1.mktime(&t));
        Assert.Equal(71, t.tm_year);
        // Starting the first two slots at 1e9 and -1e9 makes the first value replace both bounds.
        // After 2 and 4 the slots read minimum 2, maximum 4, then 3, which is 6 / 2, the sum 6 and
        // the count 2.
        double* mma = stackalloc double[] { 1e9, -1e9, 0, 0, 0 };
        Module1.UpdateMMA(2, mma);
        Module1.UpdateMMA(4, mma);
        Assert.Equal(new[] { 2.0, 4, 3, 6, 2 }, new[] { mma[0], mma[1], mma[2], mma[3], mma[4] });
        // ConsistentInit keeps the flags as given and divides the other three by 100, so 5, 10 and
        // 50 become 0.05, 0.1 and 0.5.
        Module1.ConsistentInit(3, 5, 10, 50);
        Assert.Equal((3, 0.05, 0.1, 0.5), (Module1.consistentTestFlags, Module1.dConsistentHShift, Module1.dConsistentVShift, Module1.dConsistentLength));
        Module1.dMinEVEnd = 1;
        Module1.dMaxEVEnd = 2;
        double lo, hi;
        // GetMinMaxEVEnd reads the two static bounds out through its pointers.
        Module1.GetMinMaxEVEnd(&lo, &hi);
        Assert.Equal((1.0, 2.0), (lo, hi));
        // log2_ceil returns the number of bits the value needs, not the ceiling of its logarithm.
        // 0 gives 0, 1 gives 1, 5 gives 3, 8 gives 4 and 65535 gives 16.
        Assert.Equal(new ushort[] { 0, 1, 3, 4, 16 }, Array.ConvertAll(new ushort[] { 0, 1, 5, 8, 65535 }, Module1.log2_ceil));
    }

    // ---- archives and lists ----

    [Fact]
    public void J24_ArchivesAndLists_ValuesRoundTripAndListsWalk()
    {
        var stream = new MemoryStream();
        var store = new CArchive(stream, CArchive.store);
        // Write returns the archive, so the calls chain. The signed byte and the int are stored in
        // this order and read back in the same order.
        store.Write((sbyte)-1).Write(-2);
        stream.Position = 0;
        var load = new CArchive(stream, CArchive.load);
        sbyte ch = 0;
        int i = 0;
        load.Read(ref ch).Read(ref i);
        Assert.Equal((-1, -2), (ch, i));
        // IsLoading, reached through each archive's native image, gives 0 for the storing archive
        // and 1 for the loading one.
        Assert.Equal((0, 1), (Module1.IsLoading((CArchive*)store.m_pThis), Module1.IsLoading((CArchive*)load.m_pThis)));

        CPtrList* list = New<CPtrList>();
        Module1.AddTail(list, (void*)11);
        Module1.AddTail(list, (void*)22);
        __POSITION* pos = Module1.GetHeadPosition(list);
        // GetAt, hwp and GetNext return a pointer to the stored value, read here as an int. GetAt
        // leaves pos where it is, while hwp and GetNext return the current value and move pos on.
        Assert.Equal(11, *(int*)Module1.GetAt(list, pos));
        Assert.Equal(11, *(int*)Module1.hwp(list, &pos));
        Assert.Equal(22, *(int*)Module1.GetNext(list, &pos));
        // After the last element, pos becomes null.
        Assert.True(pos == null);
        Assert.Equal((11, 22), (*(int*)Module1.GetHead(list), *(int*)Module1.GetTail(list)));
    }

    [Fact]
    public void J24_Rules_WalksPastTheEndThrowAndReadsPastTheEndFail()
    {
        // Two bytes cannot supply an int, so Read throws with cause 3. Writing to a loading
        // archive throws with cause 2.
        var load = new CArchive(new MemoryStream(new byte[] { 1, 2 }), CArchive.load);
        int i = 0;
        Assert.Equal(3, Assert.Throws<CArchiveException>(() => load.Read(ref i)).m_cause);
        sbyte ch = 0;
        Assert.Equal(2, Assert.Throws<CArchiveException>(() => load.Write(ch)).m_cause);
        // The string list is built by hand from linked nodes. GetNext on the null position after
        // the last node throws CInvalidArgException.
        var strings = new CStringList { m_pNodeHead = new CStringList.CNode { data = "a", pNext = new CStringList.CNode { data = "b" } } };
        POSITION p = strings.GetHeadPosition();
        Assert.Equal("ab", strings.GetNext(ref p) + strings.GetNext(ref p));
        Assert.Throws<CInvalidArgException>(() => strings.GetNext(ref p));
        // hwp, both GetNext overloads and GetAt reject a null list with CInvalidArgException.
        Assert.Throws<CInvalidArgException>(() => { __POSITION* q = null; Module1.hwp(null, &q); });
        Assert.Throws<CInvalidArgException>(() => { __POSITION* q = null; Module1.GetNext((CPtrList*)null, &q); });
        Assert.Throws<CInvalidArgException>(() => { __POSITION* q = null; Module1.GetNext((CObList*)null, &q); });
        Assert.Throws<CInvalidArgException>(() => Module1.GetAt((CPtrList*)null, null));
    }

    [Fact]
    public void J24_Rules_ObjectListsAndArrays()
    {
        CTrcElementPtrList* list = New<CTrcElementPtrList>();
        // An empty object list has a null head position.
        Assert.True(Module1.GetHeadPosition((CObList*)list) == null);
        Module1.AddTail(list, (CTrcListElement*)33);
        Module1.AddTail(list, (CTrcListElement*)44);
        Assert.Equal(2, Module1.GetCount((CObList*)list));
        __POSITION* pos = Module1.GetHeadPosition((CObList*)list);
        // The same list is walked through two views. The element-list GetNext yields a pointer to
        // the stored 33, the object-list GetNext the stored 44, and pos then ends null.
        Assert.Equal(33, (int)(nint)(*Module1.GetNext((CTrcElementPtrListBase*)list, &pos)));
        Assert.Equal(44, (int)*(int*)Module1.GetNext((CObList*)list, &pos));
        Assert.True(pos == null);

        var elements = new CTrcElementList();
        // IsEmpty returns 1 for a new list and 0 once an element is added.
        Assert.Equal(1, Module1.IsEmpty(elements));
        var element = new CTrcListElement("a", 0);
        Module1.AddTail(elements, element);
        Assert.Equal(0, Module1.IsEmpty(elements));
        var queue = new CTrcElementQueue();
        queue.AddTail(element);
        // RemoveHead hands back the element that was added, then throws CInvalidArgException on
        // the queue it emptied.
        Assert.Same(element, Module1.RemoveHead(queue));
        Assert.Throws<CInvalidArgException>(() => Module1.RemoveHead(queue));

        var array = new CObArray { m_pData = new CObject[] { element }, m_nSize = 1 };
        Assert.Same(element, Module1.GetAt(array, 0));
        // Array access checks the index against m_nSize: 0 is valid, while 1 and -1 throw.
        Assert.Throws<CInvalidArgException>(() => Module1.ElementAt(array, 1));
        Assert.Throws<CInvalidArgException>(() => Module1.GetAt(array, -1));
    }

    // ---- drawing helpers ----

    [Fact]
    public void J25_DrawingHelpers_BitmapsFontsAndContexts()
    {
        CDC* dc = New<CDC>();
        // CreateCompatibleDC accepts a null reference DC and returns 1; the bitmap below is made
        // compatible with this DC.
        Assert.Equal(1, Module1.CreateCompatibleDC(dc, null));
        var bitmap = new CBitmap();
        Assert.Equal(1, bitmap.CreateCompatibleBitmap(*dc, 30, 20));
        tagBITMAPINFO bmi;
        // InitBitmapHeader fills the header from the bitmap: biSize is 40, the size of
        // BITMAPINFOHEADER, and the size is the 30 by 20 the bitmap was created with.
        Module1.InitBitmapHeader((CBitmap*)bitmap.m_pThis, &bmi, dc);
        Assert.Equal((40u, 30, 20), (bmi.bmiHeader.biSize, bmi.bmiHeader.biWidth, bmi.bmiHeader.biHeight));
        // The first SelectObject finds no bitmap selected and returns null. The second returns the
        // bitmap selected before, so it is non-null.
        Assert.True(Module1.SelectObject(dc, (CBitmap*)bitmap.m_pThis) == null);
        Assert.True(Module1.SelectObject(dc, (CBitmap*)bitmap.m_pThis) != null);

        // The font image takes 8 bytes, and its GDI handle is the int at byte 4, which is selected
        // straight into the DC's handle below.
        CFont* font = (CFont*)Module1.@new(8);
        tagLOGFONTW lf = new tagLOGFONTW { lfHeight = -12, lfWeight = 700 }, back;
        Assert.Equal(1, Module1.CreateFontIndirect(font, &lf));
        // GetLogFont returns 92, the byte size of LOGFONTW, and copies back the weight 700 that
        // was set.
        Assert.Equal(92, Module1.GetLogFont(font, &back));
        Assert.Equal(700, back.lfWeight);
        Module1.SelectObject(dc->m_hDC, (void*)*(int*)((byte*)font + 4));
        tagTEXTMETRICW tmw;
        // The negative height -12 asks for a character height of 12, which the text metrics report
        // as tmHeight.
        Assert.Equal(1, Module1.GetTextMetricsW(dc, &tmw));
        Assert.Equal(12, tmw.tmHeight);

        // A fresh DC reports a white background, 0xFFFFFF, and black text, 0.
        Assert.Equal((0xFFFFFFu, 0u), (Module1.GetDCBackgroundColor(dc), Module1.GetDCTextColor(dc)));
        CDC printer = default;
        // CreateDC returns 1 and sets a non-zero handle on the CDC passed by ref.
        Assert.Equal(1, Module1.CreateDC(ref printer, "WINSPOOL", "printer", null, 0));
        Assert.NotEqual(0, printer.m_hDC);
    }

    [Fact]
    public void J25_Rules_NullContextsAndMissingResourcesFail()
    {
        // Ellipse and BitBlt on a DC image with no handle both return 0.
        CDC* none = New<CDC>();
        tagRECT r = default;
        Assert.Equal(0, Module1.Ellipse(none, &r));
        Assert.Equal(0, Module1.BitBlt(none, 0, 0, 1, 1, null, 0, 0, 0));
        CWnd* wnd = (CWnd*)Program.OpenWindow([]).m_pThis;
        CDC* wdc = Module1.GetDC(wnd);
        // ReleaseDC returns 1 for the DC that GetDC handed out and 0 when the same DC is released
        // a second time.
        Assert.Equal((1, 0), (Module1.ReleaseDC(wnd, wdc), Module1.ReleaseDC(wnd, wdc)));
        tagBITMAPINFO bmi = default;
        // With no bitmap and no DC, the header still gets biSize 40, with width 0.
        Module1.InitBitmapHeader(null, &bmi, null);
        Assert.Equal((40u, 0), (bmi.bmiHeader.biSize, bmi.bmiHeader.biWidth));
    }

    // ---- module start-up and shut-down ----

    [Fact]
    public void J26_ModuleLifetime_LoadsAndUnloadsOnce()
    {
        // The language-support image is also read as a StringRoot. It has no target after
        // Construct and holds a message mentioning unload events after Initialize.
        CrtImplementationDetails.LanguageSupport* support = New<CrtImplementationDetails.LanguageSupport>();
        // The local and the static count both start at 0, so the count is 1 after Initialize and 0
        // again after unloading.
        int allDomainsCount = Module1.allDomainsCount = 0;
        Module1.defaultDomainEntered = false;
        try
        {
            Module1.Construct(support);
            Assert.Null(Module1.GetTarget((StringRoot*)support));
            // Initialize marks the current domain initialized and sets the per-process
            // default-domain flag. It also raises the domain count by one, makes
            // NeedsUninitialization true and makes NeedsInitialization false.
            Module1.Initialize(support);
            Assert.Equal((1, true, true, allDomainsCount + 1), (Module1.currentDomainInitialized, Module1.defaultDomainInitializedPerProcess, Module1.NeedsUninitialization(), Module1.allDomainsCount));
            Assert.Contains("unload events", Module1.GetTarget((StringRoot*)support));
            Assert.False(Module1.NeedsInitialization());
            // DomainUnload runs twice, but the count falls by one only and the current domain is
            // marked uninitialized once.
            Module1.DomainUnload(null, EventArgs.Empty);
            Module1.DomainUnload(null, EventArgs.Empty);
            Assert.Equal((1, allDomainsCount), (Module1.currentDomainUninitialized, Module1.allDomainsCount));
            Assert.True(Module1.NeedsInitialization());
        }
        finally
        {
            // Destruct, the two Init calls and the resets of the flag and count run even when a
            // check above fails, because the collection shares these statics.
            Module1.Destruct(support);
            Module1.InitCurrentDomainInitialized();
            Module1.InitCurrentDomainUninitialized();
            Module1.defaultDomainInitializedPerProcess = false;
            Module1.allDomainsCount = allDomainsCount;
        }
    }

    [Fact]
    public void J26_Rules_ReasonsRollbackAndNestedFailures()
    {
        try
        {
            // uint.MaxValue stands for no DllMain reason, and only then is IsInDllMain false.
            // Reason 1 is process attach and 0 is process detach; managed code is refused during
            // either, while 2 and the no-reason value allow it.
            foreach (uint reason in new[] { uint.MaxValue, 0u, 1u, 2u })
            {
                Module1.__native_dllmain_reason = reason;
                Assert.Equal((reason != uint.MaxValue, reason == 1, reason == 0), (Module1.IsInDllMain(), Module1.IsInProcessAttach(), Module1.IsInProcessDetach()));
                Assert.Equal(reason == uint.MaxValue || reason > 1, Module1.IsSafeForManagedCode());
            }
            // With a vcclrit reason set, IsInVcclrit is true and managed code stays allowed.
            Module1.__native_vcclrit_reason = 1;
            Assert.True(Module1.IsInVcclrit() && Module1.IsSafeForManagedCode());

            Module1.allDomainsCount = 1;
            Module1.initializedNativeFromCctor = Module1.defaultDomainEntered = true;
            // Given the exception, Cleanup sets the domain count to 0 and clears
            // initializedNativeFromCctor.
            Module1.Cleanup(null, new Exception("first"));
            Assert.Equal((0, false), (Module1.allDomainsCount, Module1.initializedNativeFromCctor));

            // Bytes 1 to 16 are written as a native GUID. FromGUID must equal the Guid built from
            // those bytes by the span constructor, which reads its first three fields
            // little-endian.
            byte* g = (byte*)Module1.@new(16);
            for (int i = 0; i < 16; i++)
            {
                g[i] = (byte)(i + 1);
            }
            Assert.Equal(new Guid(new ReadOnlySpan<byte>(g, 16)), Module1.FromGUID((_GUID*)g));
        }
        finally
        {
            // Both reasons go back to uint.MaxValue and the count to 0, whether or not the checks
            // passed.
            Module1.__native_dllmain_reason = uint.MaxValue;
            Module1.__native_vcclrit_reason = uint.MaxValue;
            Module1.allDomainsCount = 0;
        }
    }
}
