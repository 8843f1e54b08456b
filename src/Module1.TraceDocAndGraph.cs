/*
 * Provides static wrappers that reach native trace displays, trace documents, trace graphs, device
 * contexts and pointer lists through raw pointers and fixed byte offsets. Document calls mostly
 * forward to the trace object embedded in the document, translating sentinel values and
 * display-mode codes on the way. Graph calls read and write view state stored in the graph
 * (origins, extents, cursors, display mode), converting pixels to distance through the ratio of
 * plot width to x extent. Keyboard handlers turn arrow keys plus Ctrl into steps for markers,
 * zoom, panning and cursors. LoadSettingsFromDocument and SaveSettingsToDocument move cursor and
 * view state between a graph and its document.
 */
using System;

internal partial class Module1
{
    /// <summary>
    /// Sentinel the trace returns for a value it does not have; callers compare against it exactly
    /// and replace it with a usable value.
    /// </summary>
    private const double UndefinedTraceValue = -1.23456e+31;
    /// <summary>
    /// Event flag bit; when set, GetEventLoss and GetEventLossOrMaximum discard the stored loss.
    /// </summary>
    private const int EventLossInvalidFlag = 0x4000000;
    /// <summary>
    /// Bits of the document's display-flags word that SaveDisplaySettings captures and
    /// RestoreDisplaySettings puts back; bits outside the mask are left alone.
    /// </summary>
    private const int DisplaySettingsMask = 204288;

    /// <summary>
    /// Windows virtual-key codes for Ctrl and the four arrow keys.
    /// </summary>
    private const int VK_CONTROL = 17;
    private const int VK_LEFT = 37;
    private const int VK_UP = 38;
    private const int VK_RIGHT = 39;
    private const int VK_DOWN = 40;

    /// <summary>
    /// Byte offsets into the native display object.
    /// </summary>
    private const int DisplayEventListOffset = 128;
    private const int DisplayDocumentOffset = 16544;

    /// <summary>
    /// Byte offsets into the native document; the trace object is embedded at DocTraceOffset, not
    /// pointed to.
    /// </summary>
    private const int DocTraceOffset = 216;
    private const int DocDisplayFlagsOffset = 2236;
    private const int DocDisplayOptionOffset = 2520;
    private const int DocDefaultSaveFormatOffset = 2896;
    private const int DocSaveFormatOffset = 2900;
    private const int DocStoredRangeOffset = 2912;

    /// <summary>
    /// Byte offsets into the native graph; each view block holds x origin, y origin, x extent and y
    /// extent as consecutive doubles, 8 bytes apart.
    /// </summary>
    private const int GraphXOriginOffset = 120;
    private const int GraphYOriginOffset = 128;
    private const int GraphXExtentOffset = 136;
    private const int GraphYExtentOffset = 144;
    private const int GraphDocumentOffset = 152;
    private const int GraphWidthOffset = 188;
    private const int GraphGridOffset = 228;
    private const int GraphDisplayModeOffset = 240;
    private const int GraphLeftCursorOffset = 648;
    private const int GraphRightCursorOffset = 656;
    private const int GraphCursorModeOffset = 664;
    private const int GraphFullXExtentOffset = 1312;
    private const int GraphZoomScaleOffset = 1328;

    /// <summary>
    /// Returns a typed pointer at a byte offset, so writes through it change the native object in
    /// place.
    /// </summary>
    private static unsafe double* DoubleAt(void* p, int offset)
    {
        return (double*)((byte*)p + offset);
    }

    private static unsafe int* IntAt(void* p, int offset)
    {
        return (int*)((byte*)p + offset);
    }

    /// <summary>
    /// Returns the address of the trace embedded inside the document; no pointer is read from the
    /// document.
    /// </summary>
    private static unsafe CT6* TraceOf(CTraceDoc* doc)
    {
        return (CT6*)((byte*)doc + DocTraceOffset);
    }

    internal static unsafe void SetOKToAlign(CTraceDisplay* self, int bOKToAlign)
    {
        *IntAt(self, 12) = bOKToAlign;
    }

    internal static unsafe void SetOKToStack(CTraceDisplay* self, int bOKToStack)
    {
        *IntAt(self, 16) = bOKToStack;
    }

    /// <summary>
    /// The display stores an integer slot, not a document pointer; TraceDocFromSlot turns it into
    /// the document.
    /// </summary>
    internal static unsafe CTraceDoc* GetTraceDocument(CTraceDisplay* self)
    {
        return TraceDocFromSlot(*IntAt(self, DisplayDocumentOffset), 0);
    }

    internal static unsafe __POSITION* FindEvent(CTraceDisplay* self, CEventDisplay* pEvent)
    {
        return Find((CPtrList*)((byte*)self + DisplayEventListOffset), (void*)pEvent, null);
    }

    /// <summary>
    /// Event numbers are 1-based: index is clamped to the list count and then FindIndex uses index
    /// - 1. With 3 events, nEvent 5 is clamped to 3 and returns the last event, and nEvent 0 or
    /// below gives null.
    /// </summary>
    internal static unsafe CEventDisplay* GetEventDisplay(CTraceDisplay* self, int nEvent)
    {
        CPtrList* events = (CPtrList*)((byte*)self + DisplayEventListOffset);
        int index = nEvent < GetCount(events) ? nEvent : GetCount(events);
        __POSITION* position = null;
        if (index > 0)
        {
            position = FindIndex(events, index - 1);
        }
        if (position == null)
        {
            return null;
        }
        CEventDisplay* eventDisplay = *(CEventDisplay**)GetAt(events, position);
        // The returned event display is passed to SetInUse with 1 before the caller receives it.
        SetInUse(eventDisplay, 1);
        return eventDisplay;
    }

    /// <summary>
    /// Reads the current node, advances the caller's position to the pointer stored at offset 4 of
    /// that node, and returns the address of the data slot at offset 8; a null position throws
    /// before anything is read.
    /// </summary>
    internal static unsafe void** GetNext(CPtrList* self, __POSITION** rPosition)
    {
        CPtrList.CNode* node = *(CPtrList.CNode**)rPosition;
        if (node == null)
        {
            AfxThrowInvalidArgException();
        }
        *rPosition = (__POSITION*)*(int*)((byte*)node + 4);
        return (void**)((byte*)node + 8);
    }

    /// <summary>
    /// Returns the data slot of the node whose pointer is stored at offset 4 of the list.
    /// </summary>
    internal static unsafe void** GetHead(CPtrList* self)
    {
        return (void**)((byte*)*(int*)((byte*)self + 4) + 8);
    }

    /// <summary>
    /// Same as GetHead, using the node pointer stored at offset 8 of the list.
    /// </summary>
    internal static unsafe void** GetTail(CPtrList* self)
    {
        return (void**)((byte*)*(int*)((byte*)self + 8) + 8);
    }

    /// <summary>
    /// Reads the rectangle as four ints (left, top, right, bottom) and draws with the handle stored
    /// at offset 4 of the DC.
    /// </summary>
    internal static unsafe int DrawRectangle(CDC* self, tagRECT* lpRect)
    {
        int* rect = (int*)lpRect;
        return Rectangle(*IntAt(self, 4), rect[0], rect[1], rect[2], rect[3]);
    }

    internal static unsafe CRuntimeClass* GetTraceDocRuntimeClass()
    {
        return GetDocumentRuntimeClass();
    }

    internal static unsafe AFX_MSGMAP* GetTraceDocMessageMap(CTraceDoc* self)
    {
        return GetTraceDocMessageMap();
    }

    internal static unsafe int IsModified(CTraceDoc* self)
    {
        // Normalises any nonzero result to 1.
        return IsModified((CDocument*)self) == 0 ? 0 : 1;
    }

    internal static unsafe void UpdateDocument(CTraceDoc* self)
    {
        UpdateAllViews((CDocument*)self);
    }

    internal static unsafe void SetTitle(CTraceDoc* self, char* lpszTitle)
    {
        SetTitle((CDocument*)self, lpszTitle);
    }

    internal static unsafe void Save(CTraceDoc* self)
    {
        SaveInDefaultFormat(self);
    }

    /// <summary>
    /// The default format is copied into the current save format before DoFileSave, so a format
    /// picked earlier through SetSaveFormat is replaced.
    /// </summary>
    internal static unsafe void SaveInDefaultFormat(CTraceDoc* self)
    {
        *IntAt(self, DocSaveFormatOffset) = *IntAt(self, DocDefaultSaveFormatOffset);
        DoFileSave((CDocument*)self);
    }

    internal static unsafe double GetRange(CTraceDoc* self)
    {
        return GetRange(TraceOf(self), 0);
    }

    internal static unsafe int GetPulseWidth(CTraceDoc* self)
    {
        return (int)GetPulseWidth(TraceOf(self));
    }

    internal static unsafe double GetAveragingTime(CTraceDoc* self)
    {
        return GetAveragingTime(TraceOf(self));
    }

    internal static unsafe ushort GetWavelength(CTraceDoc* self)
    {
        return (ushort)GetWavelength(TraceOf(self), 0);
    }

    /// <summary>
    /// An undefined reflectance is reported as 32 rather than as the sentinel.
    /// </summary>
    internal static unsafe double GetEventReflectance(CTraceDoc* self, int nEvent)
    {
        double reflectance = GetEventReflectance(TraceOf(self), nEvent);
        if (reflectance == UndefinedTraceValue)
        {
            reflectance = 32d;
        }
        return reflectance;
    }

    internal static unsafe void SetEventLossMode(CTraceDoc* self, int nEvent, int eLossMode)
    {
        SetEventLossMode(TraceOf(self), nEvent, eLossMode);
    }

    /// <summary>
    /// The left side asks the trace with side argument 1 and the right side with 0, the same
    /// convention GetLsaStart and GetLsaEnd use.
    /// </summary>
    internal static unsafe void GetEventCursors(CTraceDoc* self, int nEvent, double* dLeftCursor, double* dLeftLSAStart, double* dLeftLSAEnd, double* dRightCursor, double* dRightLSAStart, double* dRightLSAEnd)
    {
        CT6* trace = TraceOf(self);
        *dLeftCursor = GetEventLeftCursor(trace, nEvent);
        *dLeftLSAStart = GetEventLsaStart(trace, nEvent, 1);
        *dLeftLSAEnd = GetEventLsaEnd(trace, nEvent, 1);
        *dRightCursor = GetEventRightCursor(trace, nEvent);
        *dRightLSAStart = GetEventLsaStart(trace, nEvent, 0);
        *dRightLSAEnd = GetEventLsaEnd(trace, nEvent, 0);
    }

    /// <summary>
    /// Left and right cursors are set before the four LSA cursor positions are passed together.
    /// </summary>
    internal static unsafe void SetEventCursors(CTraceDoc* self, int nEvent, double dLeftCursor, double dLeftLSAStart, double dLeftLSAEnd, double dRightCursor, double dRightLSAStart, double dRightLSAEnd)
    {
        CT6* trace = TraceOf(self);
        SetEventLeftCursor(trace, nEvent, dLeftCursor);
        SetEventRightCursor(trace, nEvent, dRightCursor);
        SetEventLsaCursors(trace, nEvent, dLeftLSAStart, dLeftLSAEnd, dRightLSAStart, dRightLSAEnd);
    }

    /// <summary>
    /// When the loss-invalid flag is set, the loss is replaced with the sentinel, so callers must
    /// compare against UndefinedTraceValue.
    /// </summary>
    internal static unsafe double GetEventLoss(CTraceDoc* self, int nEvent)
    {
        double loss = GetEventLoss(TraceOf(self), nEvent);
        if ((GetEventFlags(TraceOf(self), nEvent) & EventLossInvalidFlag) != 0)
        {
            loss = UndefinedTraceValue;
        }
        return loss;
    }

    /// <summary>
    /// Same test as GetEventLoss, but an invalid loss becomes 32767, which sorts above any real
    /// value instead of being a marker.
    /// </summary>
    internal static unsafe double GetEventLossOrMaximum(CTraceDoc* self, int nEvent)
    {
        double loss = GetEventLoss(TraceOf(self), nEvent);
        if ((GetEventFlags(TraceOf(self), nEvent) & EventLossInvalidFlag) != 0)
        {
            loss = 32767d;
        }
        return loss;
    }

    internal static unsafe double GetEndDistance(CTraceDoc* self)
    {
        double distance = 0d;
        // Gives 0 when HasEndDistance reports no end distance, so callers never read GetEndDistance for a trace that has
        // none.
        if (HasEndDistance(TraceOf(self)) != 0)
        {
            distance = GetEndDistance(TraceOf(self));
        }
        return distance;
    }

    internal static unsafe void SetEventComment(CTraceDoc* self, int nEvent, CString* comment)
    {
        SetEventComment(TraceOf(self), nEvent, GetString((ATL.CSimpleStringT*)comment));
    }

    internal static unsafe short GetLaserCode(CTraceDoc* self)
    {
        return (short)GetLaserCode(TraceOf(self), 0);
    }

    internal static unsafe double GetBackscatterCoefficient(CTraceDoc* self)
    {
        return GetBackscatterCoefficient(TraceOf(self), 0);
    }

    /// <summary>
    /// Maps the cursor loss kind to the trace's type code: splice gives 2, attenuation gives 4, any
    /// other kind gives 0.
    /// </summary>
    private static int GetLsaLossType(_FCURSOR_LOSS eLsaType)
    {
        switch (eLsaType)
        {
            case _FCURSOR_LOSS.FCURSOR_LOSS_SPLICE:
                return 2;
            case _FCURSOR_LOSS.FCURSOR_LOSS_ATTENUATION:
                return 4;
            default:
                return 0;
        }
    }

    internal static unsafe double GetLsaStart(CTraceDoc* self, LsaCursorPart eLsaPart, _FCURSOR_LOSS eLsaType)
    {
        // Right maps to side 0 and every other part to side 1.
        int side = eLsaPart == LsaCursorPart.Right ? 0 : 1;
        return GetLsaStart(TraceOf(self), GetLsaLossType(eLsaType), side);
    }

    internal static unsafe double GetLsaEnd(CTraceDoc* self, LsaCursorPart eLsaPart, _FCURSOR_LOSS eLsaType)
    {
        int side = eLsaPart == LsaCursorPart.Right ? 0 : 1;
        return GetLsaEnd(TraceOf(self), GetLsaLossType(eLsaType), side);
    }

    /// <summary>
    /// The search starts at event 1, so event 0 is never returned. It returns the first event whose
    /// start is at or beyond dDistance, and -1 when none is, including when the trace has one event
    /// or none.
    /// </summary>
    internal static unsafe int FindEventAtDistance(CTraceDoc* self, double dDistance)
    {
        int eventCount = GetEventCount(TraceOf(self));
        for (int nEvent = 1; nEvent < eventCount; nEvent++)
        {
            if (GetEventStart(TraceOf(self), nEvent) >= dDistance)
            {
                return nEvent;
            }
        }
        return -1;
    }

    internal static unsafe double GetMaximumDistance(CTraceDoc* self)
    {
        return GetMaximumDistance(TraceOf(self));
    }

    internal static unsafe double GetMaximumLoss(CTraceDoc* self)
    {
        return GetMaximumLoss(TraceOf(self));
    }

    internal static unsafe void Recalculate(CTraceDoc* self, int bForce)
    {
        Recalculate(TraceOf(self), bForce);
    }

    /// <summary>
    /// The trace document is always registered with the MRU flag 0, whatever bAddToMRU holds.
    /// </summary>
    internal static unsafe void SetPathName(CTraceDoc* self, char* lpszPathName, int bAddToMRU)
    {
        SetPathName((CDocument*)self, lpszPathName, 0);
    }

    /// <summary>
    /// Returns 1 and writes the trace length minus the looked-up value, so a length of 10 and a
    /// value of 3 give 7. On the sentinel it writes 0 and returns 0.
    /// </summary>
    internal static unsafe int GetLossAtDistance(CTraceDoc* self, double dDistance, double* dLoss)
    {
        *dLoss = GetLossAtDistance(TraceOf(self), dDistance);
        if (*dLoss == UndefinedTraceValue)
        {
            *dLoss = 0d;
            return 0;
        }
        *dLoss = GetLength(TraceOf(self)) - *dLoss;
        return 1;
    }

    /// <summary>
    /// The trace's mode 3 is reported as mode 4; GetDisplayExtents turns 4 back into 3, so modes
    /// read here can be passed back unchanged.
    /// </summary>
    internal static unsafe _DISPLAY_FROM_MODE GetDisplayMode(CTraceDoc* self)
    {
        int mode = GetDisplayMode(TraceOf(self));
        if (mode == 3)
        {
            mode = 4;
        }
        return (_DISPLAY_FROM_MODE)mode;
    }

    internal static unsafe void GetDisplayExtents(CTraceDoc* self, _DISPLAY_FROM_MODE eViewMode, double* dDistanceOrigin, double* dDistanceExtent, double* dDBOrigin, double* dDBExtent)
    {
        // Reverses the 3-to-4 mapping done by GetDisplayMode before asking the trace.
        int mode = (int)eViewMode;
        if (mode == 4)
        {
            mode = 3;
        }
        GetDisplayExtents(TraceOf(self), mode, dDistanceOrigin, dDistanceExtent, dDBOrigin, dDBExtent);
    }

    /// <summary>
    /// Turns the chosen save type into the document's internal format code, for example 2 becomes 5
    /// and 9 becomes 14. Types 0, 1 and anything above 10 fall back to the default format.
    /// </summary>
    internal static unsafe void SetSaveFormat(CTraceDoc* self, int nSaveFormatType)
    {
        int* saveFormat = IntAt(self, DocSaveFormatOffset);
        switch (nSaveFormatType)
        {
            case 2:
                *saveFormat = 5;
                break;
            case 3:
                *saveFormat = 4;
                break;
            case 4:
                *saveFormat = 6;
                break;
            case 5:
                *saveFormat = 8;
                break;
            case 6:
                *saveFormat = 9;
                break;
            case 7:
                *saveFormat = 10;
                break;
            case 8:
                *saveFormat = 11;
                break;
            case 9:
                *saveFormat = 14;
                break;
            case 10:
                *saveFormat = 15;
                break;
            default:
                *saveFormat = *IntAt(self, DocDefaultSaveFormatOffset);
                break;
        }
    }

    internal static unsafe double GetRefractiveIndex(CTraceDoc* self)
    {
        return GetRefractiveIndex(TraceOf(self), 0);
    }

    /// <summary>
    /// The new index is applied to the trace through ApplyRefractiveIndex before the comparison
    /// with the previous value decides on the message box.
    /// </summary>
    internal static unsafe void SetRefractiveIndex(CTraceDoc* self, double index)
    {
        double previous = GetRefractiveIndex(TraceOf(self), 0);
        SetRefractiveIndex(TraceOf(self), 0, index);
        ApplyRefractiveIndex(TraceOf(self));
        // The notice is shown only when the flag showRefractiveIndexNotice is set and the value actually changed, and
        // clearing showRefractiveIndexNotice limits it to once until something sets the flag again.
        if (showRefractiveIndexNotice != 0 && index != previous)
        {
            AfxMessageBox(2240u, 0u, uint.MaxValue);
            showRefractiveIndexNotice = 0;
        }
    }

    internal static unsafe void Rename(CTraceDoc* self, CString* csNewName, ushort nType)
    {
    }

    /// <summary>
    /// Captures into static fields shared by all documents, so a later save from any document
    /// replaces this snapshot.
    /// </summary>
    internal static unsafe void SaveDisplaySettings(CTraceDoc* self)
    {
        savedDisplayFlags = *IntAt(self, DocDisplayFlagsOffset) & DisplaySettingsMask;
        savedDisplayOption = *IntAt(self, DocDisplayOptionOffset);
    }

    /// <summary>
    /// Clears only the masked bits, then ORs in the saved ones; without the clear, bits that were
    /// off when saved would stay on. Assumes SaveDisplaySettings ran first.
    /// </summary>
    internal static unsafe void RestoreDisplaySettings(CTraceDoc* self)
    {
        *IntAt(self, DocDisplayFlagsOffset) = *IntAt(self, DocDisplayFlagsOffset) & ~DisplaySettingsMask;
        *IntAt(self, DocDisplayFlagsOffset) = *IntAt(self, DocDisplayFlagsOffset) | savedDisplayFlags;
        *IntAt(self, DocDisplayOptionOffset) = savedDisplayOption;
    }

    /// <summary>
    /// Caches the current range inside the document; GetStoredRange reads it back as is, without
    /// asking the trace again.
    /// </summary>
    internal static unsafe void StoreRange(CTraceDoc* self)
    {
        *DoubleAt(self, DocStoredRangeOffset) = GetRange(self);
    }

    internal static unsafe double GetStoredRange(CTraceDoc* self)
    {
        return *DoubleAt(self, DocStoredRangeOffset);
    }

    internal static unsafe void Refresh(CTraceDoc* self)
    {
    }

    internal static unsafe void ShowKeyboard(CTraceDoc* self)
    {
        RunSWKBD();
    }

    internal static unsafe int StretchCopy(CDC* self, int x, int y, int nWidth, int nHeight, CDC* pSrcDC, int xSrc, int ySrc, int nSrcWidth, int nSrcHeight, uint dwRop)
    {
        // The destination handle comes from offset 4 of this DC, and the source from GetSafeHdc on
        // the other DC.
        return StretchBlt(*IntAt(self, 4), x, y, nWidth, nHeight, GetSafeHdc(pSrcDC), xSrc, ySrc, nSrcWidth, nSrcHeight, dwRop);
    }

    /// <summary>
    /// Reads the handle stored at offset 8 of the DC, not the one at offset 4 used for drawing.
    /// </summary>
    internal static unsafe uint GetDCBackgroundColor(CDC* self)
    {
        return GetBkColor(*IntAt(self, 8));
    }

    internal static unsafe uint GetDCTextColor(CDC* self)
    {
        return GetTextColor(*IntAt(self, 8));
    }

    internal static unsafe int DrawRectangle(CDC* self, int x1, int y1, int x2, int y2)
    {
        return Rectangle(*IntAt(self, 4), x1, y1, x2, y2);
    }

    internal static unsafe int IsMarkedForRemoval(CTrcListElement* self)
    {
        return *IntAt(self, 8);
    }

    internal static unsafe CRuntimeClass* GetTraceFrameRuntimeClass()
    {
        return GetMDIChildWndRuntimeClass();
    }

    internal static unsafe AFX_MSGMAP* GetTraceFrameMessageMap(CTraceFrame* self)
    {
        return GetTraceFrameMessageMap();
    }

    /// <summary>
    /// The view is detached from its document before the frame window is destroyed. Nothing happens
    /// unless the list element stored at offset 280 has a document and is marked for removal.
    /// </summary>
    internal static unsafe void CloseIfMarked(CTraceFrame* self)
    {
        CTraceView* view = (CTraceView*)GetActiveView((CFrameWnd*)self);
        CDocument* document = GetDocument((CView*)view);
        CTrcListElement* element = (CTrcListElement*)*IntAt(self, 280);
        if (HasDocument(element) != 0 && IsMarkedForRemoval(element) != 0)
        {
            RemoveView(document, (CView*)view);
            DestroyWindow((CFrameWnd*)self);
        }
    }

    internal static unsafe int GetGraphState(CTraceGraphBase* self)
    {
        return *IntAt(self, 184);
    }

    internal static unsafe int GetZoomDepth(CZoomStack* self)
    {
        return GetCount((CPtrList*)self);
    }

    internal static unsafe AFX_MSGMAP* GetTraceGraphMessageMap(CTraceGraph* self)
    {
        return GetTraceGraphMessageMap();
    }

    /// <summary>
    /// Uses only the x coordinate of the point. With x origin 2, x extent 10, width 500 and x 250,
    /// the cursor goes to 2 + 0.02 * 250 = 7.
    /// </summary>
    internal static unsafe void SetLeftCursorAtPoint(CTraceGraph* self, CPoint* point)
    {
        double kmPerPixel = *DoubleAt(self, GraphXExtentOffset) / *IntAt(self, GraphWidthOffset);
        SetLeftCursor(self, *DoubleAt(self, GraphXOriginOffset) + kmPerPixel * *(int*)point);
    }

    internal static unsafe double GetLeftCursor(CTraceGraph* self)
    {
        return *DoubleAt(self, GraphLeftCursorOffset);
    }

    internal static unsafe double GetRightCursor(CTraceGraph* self)
    {
        return *DoubleAt(self, GraphRightCursorOffset);
    }

    internal static unsafe void SetRightCursorAtPoint(CTraceGraph* self, CPoint* point)
    {
        double kmPerPixel = *DoubleAt(self, GraphXExtentOffset) / *IntAt(self, GraphWidthOffset);
        SetRightCursor(self, *DoubleAt(self, GraphXOriginOffset) + kmPerPixel * *(int*)point);
    }

    internal static unsafe int PreTranslateGraphMessage(CTraceGraph* self, tagMSG* pMsg)
    {
        return PreTranslateMessage((CWnd*)self, pMsg);
    }

    /// <summary>
    /// Exact double comparisons: the x extent must equal the stored full extent and the y extent
    /// must be 64, the same values zoom code 7 sets, and both origins must be 0.
    /// </summary>
    internal static unsafe int IsFullView(CTraceGraph* self)
    {
        if (*DoubleAt(self, GraphXExtentOffset) == *DoubleAt(self, GraphFullXExtentOffset)
            && *DoubleAt(self, GraphYExtentOffset) == 64d
            && *DoubleAt(self, GraphXOriginOffset) == 0d
            && *DoubleAt(self, GraphYOriginOffset) == 0d)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// nState -1 toggles the grid, so 0 becomes 1 and any nonzero becomes 0; other values are
    /// stored as given. The window is repainted in either case.
    /// </summary>
    internal static unsafe void SetGrid(CTraceGraph* self, int nState)
    {
        int* grid = IntAt(self, GraphGridOffset);
        if (nState == -1)
        {
            *grid = *grid == 0 ? 1 : 0;
        }
        else
        {
            *grid = nState;
        }
        Invalidate((CWnd*)self, 1);
    }

    internal static unsafe void SetEventMode(CTraceGraph* self, EventMode mode)
    {
        *IntAt(self, 620) = (int)mode;
        Invalidate((CWnd*)self, 1);
    }

    /// <summary>
    /// nSBCode follows the Windows scroll-bar codes. The centre is taken before the extent changes
    /// so the view can be recentred on it. Codes 4 and 5 set extent = 6 * exp(nPos * scale) - 5.99,
    /// so nPos 0 gives 0.01, the same as code 6. Unknown codes return before the origin is touched.
    /// </summary>
    internal static unsafe void ZoomHorizontal(CTraceGraph* self, uint nSBCode, uint nPos, CScrollBar* pScrollBar)
    {
        double* extent = DoubleAt(self, GraphXExtentOffset);
        double center = *DoubleAt(self, GraphXOriginOffset) + *extent / 2d;
        switch (nSBCode)
        {
            case 0:
                *extent = *extent * 0.8;
                break;
            case 1:
                *extent = *extent * 1.2;
                break;
            case 2:
                *extent = *extent / 2d;
                break;
            case 3:
                *extent = *extent * 2d;
                break;
            case 4:
            case 5:
                *extent = 6d * Math.Exp(nPos * *DoubleAt(self, GraphZoomScaleOffset)) - 5.99;
                break;
            case 6:
                *extent = 0.01;
                break;
            case 7:
                *extent = *DoubleAt(self, GraphFullXExtentOffset);
                break;
            default:
                return;
        }
        // Display mode 0 pins the origin at 0; other modes keep the old centre. With origin 10 and
        // extent 4 the centre is 12, so halving gives extent 2 and origin 11.
        if (*IntAt(self, GraphDisplayModeOffset) == 0)
        {
            *DoubleAt(self, GraphXOriginOffset) = 0d;
        }
        else
        {
            *DoubleAt(self, GraphXOriginOffset) = center - *extent / 2d;
        }
    }

    /// <summary>
    /// Same scheme as ZoomHorizontal on the y axis, except that codes 4 and 5 take nPos in
    /// hundredths (250 gives 2.5) and code 7 resets the extent to 64.
    /// </summary>
    internal static unsafe void ZoomVertical(CTraceGraph* self, uint nSBCode, uint nPos, CScrollBar* pScrollBar)
    {
        double* extent = DoubleAt(self, GraphYExtentOffset);
        double center = *DoubleAt(self, GraphYOriginOffset) + *extent / 2d;
        switch (nSBCode)
        {
            case 0:
                *extent = *extent * 0.8;
                break;
            case 1:
                *extent = *extent * 1.2;
                break;
            case 2:
                *extent = *extent / 2d;
                break;
            case 3:
                *extent = *extent * 2d;
                break;
            case 4:
            case 5:
                *extent = nPos / 100d;
                break;
            case 6:
                *extent = 0.1;
                break;
            case 7:
                *extent = 64d;
                break;
            default:
                return;
        }
        if (*IntAt(self, GraphDisplayModeOffset) == 0)
        {
            *DoubleAt(self, GraphYOriginOffset) = 0d;
        }
        else
        {
            *DoubleAt(self, GraphYOriginOffset) = center - *extent / 2d;
        }
    }

    private static bool IsControlDown()
    {
        // GetKeyState sets the high bit, 0x8000, while the key is held down.
        return (GetKeyState(VK_CONTROL) & 32768) != 0;
    }

    /// <summary>
    /// Left and Down give negative steps, Right and Up positive ones. Ctrl picks 2 and no Ctrl
    /// picks 10, times the repeat count, so three repeats of Left with Ctrl give -6. Other keys, or
    /// a repeat count of 0, give 0, which the marker handlers report as unhandled.
    /// </summary>
    private static int GetArrowKeyStep(uint nChar, uint nRepCnt)
    {
        bool fine = IsControlDown();
        if (nChar == VK_LEFT || nChar == VK_DOWN)
        {
            return (int)nRepCnt * (fine ? -2 : -10);
        }
        if (nChar == VK_RIGHT || nChar == VK_UP)
        {
            return (int)nRepCnt * (fine ? 2 : 10);
        }
        return 0;
    }

    internal static unsafe int HandleMarkerKeys1(CTraceGraph* self, uint nChar, uint nRepCnt, uint nFlags)
    {
        int step = GetArrowKeyStep(nChar, nRepCnt);
        if (step == 0)
        {
            return 0;
        }
        MoveMarker1(self, step);
        return 1;
    }

    internal static unsafe int HandleMarkerKeys2(CTraceGraph* self, uint nChar, uint nRepCnt, uint nFlags)
    {
        int step = GetArrowKeyStep(nChar, nRepCnt);
        if (step == 0)
        {
            return 0;
        }
        MoveMarker2(self, step);
        return 1;
    }

    internal static unsafe int HandleMarkerKeys3(CTraceGraph* self, uint nChar, uint nRepCnt, uint nFlags)
    {
        int step = GetArrowKeyStep(nChar, nRepCnt);
        if (step == 0)
        {
            return 0;
        }
        MoveMarker3(self, step);
        return 1;
    }

    internal static unsafe int HandleMarkerKeys4(CTraceGraph* self, uint nChar, uint nRepCnt, uint nFlags)
    {
        int step = GetArrowKeyStep(nChar, nRepCnt);
        if (step == 0)
        {
            return 0;
        }
        MoveMarker4(self, step);
        return 1;
    }

    internal static unsafe int HandleMarkerKeys5(CTraceGraph* self, uint nChar, uint nRepCnt, uint nFlags)
    {
        int step = GetArrowKeyStep(nChar, nRepCnt);
        if (step == 0)
        {
            return 0;
        }
        MoveMarker5(self, step);
        return 1;
    }

    internal static unsafe int HandleMarkerKeys6(CTraceGraph* self, uint nChar, uint nRepCnt, uint nFlags)
    {
        int step = GetArrowKeyStep(nChar, nRepCnt);
        if (step == 0)
        {
            return 0;
        }
        MoveMarker6(self, step);
        return 1;
    }

    /// <summary>
    /// Left and Up send zoom codes 0 or 2 and Right and Down send 1 or 3, with Ctrl choosing the
    /// lower code of each pair; the repeat count is ignored, so each message gives one step.
    /// </summary>
    internal static unsafe int HandleZoomKeys(CTraceGraph* self, uint nChar, uint nRepCnt, uint nFlags)
    {
        bool fine = IsControlDown();
        switch (nChar)
        {
            case VK_LEFT:
                OnHScroll(self, fine ? 0u : 2u, 0u, null);
                return 1;
            case VK_UP:
                OnVScroll(self, fine ? 0u : 2u, 0u, null);
                return 1;
            case VK_RIGHT:
                OnHScroll(self, fine ? 1u : 3u, 0u, null);
                return 1;
            case VK_DOWN:
                OnVScroll(self, fine ? 1u : 3u, 0u, null);
                return 1;
        }
        return 0;
    }

    /// <summary>
    /// Ctrl pans 1 pixel and no Ctrl pans 10; Up gives a positive y step and Down a negative one.
    /// The repeat count is ignored.
    /// </summary>
    internal static unsafe int HandleScrollKeys(CTraceGraph* self, uint nChar, uint nRepCnt, uint nFlags)
    {
        bool fine = IsControlDown();
        switch (nChar)
        {
            case VK_LEFT:
                PanByPixels(self, fine ? -1 : -10, 0);
                return 1;
            case VK_UP:
                PanByPixels(self, 0, fine ? 1 : 10);
                return 1;
            case VK_RIGHT:
                PanByPixels(self, fine ? 1 : 10, 0);
                return 1;
            case VK_DOWN:
                PanByPixels(self, 0, fine ? -1 : -10);
                return 1;
        }
        return 0;
    }

    /// <summary>
    /// Only Left and Right move the cursor, by 1 or 10 pixels times the repeat count; Up and Down
    /// return 0.
    /// </summary>
    internal static unsafe int HandleLeftCursorKeys(CTraceGraph* self, uint nChar, uint nRepCnt, uint nFlags)
    {
        bool fine = IsControlDown();
        switch (nChar)
        {
            case VK_LEFT:
                MoveLeftCursor(self, (int)nRepCnt * (fine ? -1 : -10));
                return 1;
            case VK_RIGHT:
                MoveLeftCursor(self, (int)nRepCnt * (fine ? 1 : 10));
                return 1;
        }
        return 0;
    }

    internal static unsafe int HandleRightCursorKeys(CTraceGraph* self, uint nChar, uint nRepCnt, uint nFlags)
    {
        bool fine = IsControlDown();
        switch (nChar)
        {
            case VK_LEFT:
                MoveRightCursor(self, (int)nRepCnt * (fine ? -1 : -10));
                return 1;
            case VK_RIGHT:
                MoveRightCursor(self, (int)nRepCnt * (fine ? 1 : 10));
                return 1;
        }
        return 0;
    }

    /// <summary>
    /// Pixel steps become distance through width over x extent: width 500 and extent 10 give 50
    /// pixels per unit, so 10 pixels move the cursor by 0.2.
    /// </summary>
    internal static unsafe void MoveLeftCursor(CTraceGraph* self, int nPixels)
    {
        double pixelsPerKm = *IntAt(self, GraphWidthOffset) / *DoubleAt(self, GraphXExtentOffset);
        SetLeftCursor(self, *DoubleAt(self, GraphLeftCursorOffset) + nPixels / pixelsPerKm);
    }

    internal static unsafe void MoveRightCursor(CTraceGraph* self, int nPixels)
    {
        double pixelsPerKm = *IntAt(self, GraphWidthOffset) / *DoubleAt(self, GraphXExtentOffset);
        SetRightCursor(self, *DoubleAt(self, GraphRightCursorOffset) + nPixels / pixelsPerKm);
    }

    internal static unsafe void ResetAndRedraw(CTraceGraph* self)
    {
        ResetView((CTraceGraphBase*)self);
        Invalidate((CWnd*)self, 1);
    }

    /// <summary>
    /// The distance is converted to whole pixels, truncated toward zero, before MoveLeftCursor
    /// converts back. At 50 pixels per unit, 0.03 becomes 1 pixel and moves only 0.02, and anything
    /// under one pixel does not move.
    /// </summary>
    internal static unsafe void MoveLeftCursorKm(CTraceGraph* self, double dKm)
    {
        double pixelsPerKm = *IntAt(self, GraphWidthOffset) / *DoubleAt(self, GraphXExtentOffset);
        MoveLeftCursor(self, (int)(dKm * pixelsPerKm));
    }

    internal static unsafe void MoveRightCursorKm(CTraceGraph* self, double dKm)
    {
        double pixelsPerKm = *IntAt(self, GraphWidthOffset) / *DoubleAt(self, GraphXExtentOffset);
        MoveRightCursor(self, (int)(dKm * pixelsPerKm));
    }

    /// <summary>
    /// The graph keeps each block as x origin, y origin, x extent, y extent, while
    /// GetDisplayExtents takes distance origin, distance extent, dB origin, dB extent, so the
    /// offsets are passed as +0, +16, +8, +24.
    /// </summary>
    private static unsafe void LoadViewExtents(CTraceDoc* doc, _DISPLAY_FROM_MODE mode, CTraceGraph* graph, int offset)
    {
        GetDisplayExtents(doc, mode, DoubleAt(graph, offset), DoubleAt(graph, offset + 16), DoubleAt(graph, offset + 8), DoubleAt(graph, offset + 24));
    }

    private static unsafe void StoreViewExtents(CTraceDoc* doc, _DISPLAY_FROM_MODE mode, CTraceGraph* graph, int offset)
    {
        SetDisplayExtents(doc, mode, *DoubleAt(graph, offset), *DoubleAt(graph, offset + 16), *DoubleAt(graph, offset + 8), *DoubleAt(graph, offset + 24));
    }

    /// <summary>
    /// Resets the int at offset 236 and clears the zoom stack before reading cursors, cursor mode
    /// and graph option from the trace.
    /// </summary>
    internal static unsafe void LoadSettingsFromDocument(CTraceGraph* self)
    {
        *IntAt(self, 236) = 0;
        Clear((CZoomStack*)((byte*)self + 588));
        CTraceDoc* doc = TraceDocFromSlot(*IntAt(self, GraphDocumentOffset), 0);
        CT6* trace = TraceOf(doc);
        *DoubleAt(self, GraphLeftCursorOffset) = GetLeftCursor(trace);
        *DoubleAt(self, GraphRightCursorOffset) = GetRightCursor(trace);
        *IntAt(self, GraphCursorModeOffset) = GetCursorMode(trace);
        SetGraphOption(self, GetGraphOption(trace));
        *IntAt(self, GraphDisplayModeOffset) = (int)GetDisplayMode(doc);
        LoadViewExtents(doc, (_DISPLAY_FROM_MODE)(*IntAt(self, GraphDisplayModeOffset)), self, GraphXOriginOffset);
        LoadViewExtents(doc, _DISPLAY_FROM_MODE.DISPLAY_FROM_EVENT, self, 440);
        LoadViewExtents(doc, _DISPLAY_FROM_MODE.DISPLAY_FROM_CURSOR, self, 472);
        LoadViewExtents(doc, _DISPLAY_FROM_MODE.DISPLAY_FROM_END, self, 536);
        LoadViewExtents(doc, _DISPLAY_FROM_MODE.DISPLAY_FROM_START, self, 408);
    }

    /// <summary>
    /// A null pDoc falls back to the document held by the graph.
    /// </summary>
    internal static unsafe void SaveSettingsToDocument(CTraceGraph* self, CTraceDoc* pDoc)
    {
        if (pDoc == null)
        {
            pDoc = TraceDocFromSlot(*IntAt(self, GraphDocumentOffset), 0);
        }
        SetLeftCursor(pDoc, *DoubleAt(self, GraphLeftCursorOffset));
        SetRightCursor(pDoc, *DoubleAt(self, GraphRightCursorOffset));
        SetCursorMode(pDoc, *IntAt(self, GraphCursorModeOffset));
        // The per-mode blocks are written first; the current view is written last for the active
        // mode, so its extents replace what the stored block for that mode just saved.
        StoreViewExtents(pDoc, _DISPLAY_FROM_MODE.DISPLAY_FROM_EVENT, self, 440);
        StoreViewExtents(pDoc, _DISPLAY_FROM_MODE.DISPLAY_FROM_CURSOR, self, 472);
        StoreViewExtents(pDoc, _DISPLAY_FROM_MODE.DISPLAY_FROM_END, self, 536);
        StoreViewExtents(pDoc, _DISPLAY_FROM_MODE.DISPLAY_FROM_START, self, 408);
        SetDisplayMode(pDoc, (_DISPLAY_FROM_MODE)(*IntAt(self, GraphDisplayModeOffset)));
        StoreViewExtents(pDoc, (_DISPLAY_FROM_MODE)(*IntAt(self, GraphDisplayModeOffset)), self, GraphXOriginOffset);
        SetGraphOption(pDoc, *IntAt(self, 628));
    }

    /// <summary>
    /// The x extent is clamped to 0.01 through 400 (500 becomes 400) and the y extent to 0.1
    /// through 64. Display mode is then forced to 1 and the left cursor placed at the event; the
    /// origins are not changed here.
    /// </summary>
    internal static unsafe void ZoomToEvent(CTraceGraph* self, double dEventKM, double dExtentX, double dExtentY)
    {
        double* extentX = DoubleAt(self, GraphXExtentOffset);
        *extentX = dExtentX;
        if (*extentX < 0.01)
        {
            *extentX = 0.01;
        }
        if (*extentX > 400d)
        {
            *extentX = 400d;
        }
        double* extentY = DoubleAt(self, GraphYExtentOffset);
        *extentY = dExtentY;
        if (*extentY < 0.1)
        {
            *extentY = 0.1;
        }
        if (*extentY > 64d)
        {
            *extentY = 64d;
        }
        *IntAt(self, GraphDisplayModeOffset) = 1;
        SetLeftCursor(self, dEventKM);
    }
}
