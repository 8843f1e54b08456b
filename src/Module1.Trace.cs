/*
 * Module1's accessors for a trace document's CT6 trace. The document setters write to the trace
 * that TraceOf returns, and the CT6 getters and setters read and write its fields directly. Event
 * accessors reach an event through CT6.Event. Where that returns null, the getters return
 * UndefinedTraceValue (GetEventFlags returns 0) and the setters change nothing. Display extents
 * are kept as four doubles for each display mode 0 to 3, with DISPLAY_FROM_END stored under 3. LSA
 * ranges are kept as start–end pairs by loss type and side. kbc, kbe, kbg, kbh, kbi and
 * GetLossAtDistance return values already held in the trace's fields, whatever their other
 * arguments.
 */
using System;

internal unsafe partial class Module1
{
    /// <summary>Set: the refractive index notice of SetRefractiveIndex is still to be shown.</summary>
    internal static int showRefractiveIndexNotice = 1;

    /// <summary>The display flags and option that SaveDisplaySettings keeps for RestoreDisplaySettings.</summary>
    internal static int savedDisplayFlags;

    internal static int savedDisplayOption;

    /// <summary>The CTraceDoc of a stored document slot: the slot holds the image address.</summary>
    internal static CTraceDoc* TraceDocFromSlot(int pDocument, int reserved)
    {
        // The slot's int is taken as the document's address with no lookup, so a zero slot gives a
        // null document.
        return (CTraceDoc*)pDocument;
    }

    /// <summary>Whether a list element has a document: its slot at +12 holds one (GetDocument reads it).</summary>
    internal static int HasDocument(CTrcListElement* element)
    {
        // A null element gives 0 before GetDocument is called. Otherwise the result is 1 only when
        // GetDocument returns non-zero.
        return element != null && GetDocument(element) != 0 ? 1 : 0;
    }

    /// <summary>The trace numbers the display-from-end mode 3 (see GetDisplayMode).</summary>
    private static int TraceDisplayMode(_DISPLAY_FROM_MODE mode)
    {
        // Only DISPLAY_FROM_END is renumbered. Every other mode passes through as its own numeric
        // value, so a mode outside 0 to 3 is later rejected by SetDisplayExtents.
        return mode == _DISPLAY_FROM_MODE.DISPLAY_FROM_END ? 3 : (int)mode;
    }

    internal static void SetLeftCursor(CTraceDoc* doc, double dLeftCursor)
    {
        // These document setters only store the value in the trace. Unlike the graph's
        // SetLeftCursor, nothing here invalidates a window.
        TraceOf(doc)->m_dLeftCursor = dLeftCursor;
    }

    internal static void SetRightCursor(CTraceDoc* doc, double dRightCursor)
    {
        TraceOf(doc)->m_dRightCursor = dRightCursor;
    }

    internal static void SetCursorMode(CTraceDoc* doc, int nCursorMode)
    {
        TraceOf(doc)->m_nCursorMode = nCursorMode;
    }

    internal static void SetDisplayExtents(CTraceDoc* doc, _DISPLAY_FROM_MODE mode, double dDistanceOrigin, double dDistanceExtent, double dDBOrigin, double dDBExtent)
    {
        int index = TraceDisplayMode(mode);
        // A mode that maps outside 0 to 3 leaves all extents as they were, without any error.
        if (index < 0 || index > 3)
        {
            return;
        }
        // Each mode owns four consecutive doubles. For example, DISPLAY_FROM_END maps to 3 and
        // writes slots 12 to 15: distance origin, distance extent, dB origin and dB extent.
        double* extents = TraceOf(doc)->m_adDisplayExtents + index * 4;
        extents[0] = dDistanceOrigin;
        extents[1] = dDistanceExtent;
        extents[2] = dDBOrigin;
        extents[3] = dDBExtent;
    }

    internal static void SetDisplayMode(CTraceDoc* doc, _DISPLAY_FROM_MODE mode)
    {
        // The mapped number is stored, so after DISPLAY_FROM_END, GetDisplayMode reads back 3.
        TraceOf(doc)->m_nDisplayMode = TraceDisplayMode(mode);
    }

    internal static void SetGraphOption(CTraceDoc* doc, int nOption)
    {
        TraceOf(doc)->m_nGraphOption = nOption;
    }

    internal static int GetEventCount(CT6* trace)
    {
        // The count is capped at CT6.MaxEvents, so loops such as Refresh's stay within the event
        // table even when m_nEvents is larger.
        return Math.Min(trace->m_nEvents, CT6.MaxEvents);
    }

    internal static double GetEventStart(CT6* trace, int nEvent)
    {
        CT6Event* evt = CT6.Event(trace, nEvent);
        // When CT6.Event returns null, the result is UndefinedTraceValue rather than a read
        // through a null pointer. The other event getters below follow the same rule.
        return evt == null ? UndefinedTraceValue : evt->m_dStart;
    }

    internal static double GetEventEnd(CT6* trace, int nEvent)
    {
        CT6Event* evt = CT6.Event(trace, nEvent);
        return evt == null ? UndefinedTraceValue : evt->m_dEnd;
    }

    internal static double GetEventLoss(CT6* trace, int nEvent)
    {
        CT6Event* evt = CT6.Event(trace, nEvent);
        return evt == null ? UndefinedTraceValue : evt->m_dLoss;
    }

    internal static int GetEventFlags(CT6* trace, int nEvent)
    {
        CT6Event* evt = CT6.Event(trace, nEvent);
        // Flags have no undefined value: a missing event reads as 0, the same as an event with no
        // flags set.
        return evt == null ? 0 : evt->m_nFlags;
    }

    internal static double GetEventReflectance(CT6* trace, int nEvent)
    {
        CT6Event* evt = CT6.Event(trace, nEvent);
        return evt == null ? UndefinedTraceValue : evt->m_dReflectance;
    }

    internal static double GetEventLeftCursor(CT6* trace, int nEvent)
    {
        CT6Event* evt = CT6.Event(trace, nEvent);
        return evt == null ? UndefinedTraceValue : evt->m_dLeftCursor;
    }

    internal static double GetEventRightCursor(CT6* trace, int nEvent)
    {
        CT6Event* evt = CT6.Event(trace, nEvent);
        return evt == null ? UndefinedTraceValue : evt->m_dRightCursor;
    }

    /// <summary>LSA start of an event's side: 1 the left, 0 the right.</summary>
    internal static double GetEventLsaStart(CT6* trace, int nEvent, int nSide)
    {
        CT6Event* evt = CT6.Event(trace, nEvent);
        // Any non-zero nSide selects the left values, not only 1.
        return evt == null ? UndefinedTraceValue : nSide != 0 ? evt->m_dLeftLsaStart : evt->m_dRightLsaStart;
    }

    internal static double GetEventLsaEnd(CT6* trace, int nEvent, int nSide)
    {
        CT6Event* evt = CT6.Event(trace, nEvent);
        return evt == null ? UndefinedTraceValue : nSide != 0 ? evt->m_dLeftLsaEnd : evt->m_dRightLsaEnd;
    }

    internal static void SetEventLeftCursor(CT6* trace, int nEvent, double dLeftCursor)
    {
        CT6Event* evt = CT6.Event(trace, nEvent);
        // A missing event leaves the trace unchanged; the event setters below check the same way.
        if (evt != null)
        {
            evt->m_dLeftCursor = dLeftCursor;
        }
    }

    internal static void SetEventRightCursor(CT6* trace, int nEvent, double dRightCursor)
    {
        CT6Event* evt = CT6.Event(trace, nEvent);
        if (evt != null)
        {
            evt->m_dRightCursor = dRightCursor;
        }
    }

    internal static void SetEventLsaCursors(CT6* trace, int nEvent, double dLeftLSAStart, double dLeftLSAEnd, double dRightLSAStart, double dRightLSAEnd)
    {
        CT6Event* evt = CT6.Event(trace, nEvent);
        if (evt != null)
        {
            evt->m_dLeftLsaStart = dLeftLSAStart;
            evt->m_dLeftLsaEnd = dLeftLSAEnd;
            evt->m_dRightLsaStart = dRightLSAStart;
            evt->m_dRightLsaEnd = dRightLSAEnd;
        }
    }

    internal static void SetEventLossMode(CT6* trace, int nEvent, int eLossMode)
    {
        CT6Event* evt = CT6.Event(trace, nEvent);
        if (evt != null)
        {
            evt->m_nLossMode = eLossMode;
        }
    }

    internal static void SetEventComment(CT6* trace, int nEvent, char* pszComment)
    {
        CT6Event* evt = CT6.Event(trace, nEvent);
        if (evt != null)
        {
            // A null comment is stored as an empty string. Otherwise the characters are copied up
            // to their terminating null.
            CString.Set(&evt->m_comment, pszComment == null ? "" : new string(pszComment));
        }
    }

    internal static double GetRange(CT6* trace, int nIndex)
    {
        // One stored range serves every nIndex, as do the wavelength, laser code and backscatter
        // getters below.
        return trace->m_dRange;
    }

    internal static int GetPulseWidth(CT6* trace)
    {
        return trace->m_nPulseWidth;
    }

    internal static double GetAveragingTime(CT6* trace)
    {
        return trace->m_dAveragingTime;
    }

    internal static int GetWavelength(CT6* trace, int nIndex)
    {
        return trace->m_nWavelength;
    }

    internal static int HasEndDistance(CT6* trace)
    {
        return trace->m_bHasEndDistance;
    }

    internal static double GetEndDistance(CT6* trace)
    {
        return trace->m_dEndDistance;
    }

    internal static int GetLaserCode(CT6* trace, int nIndex)
    {
        return trace->m_nLaserCode;
    }

    internal static double GetBackscatterCoefficient(CT6* trace, int nIndex)
    {
        return trace->m_dBackscatter;
    }

    /// <summary>LSA range of a loss type (0, 2 splice, 4 attenuation) and side (1 left, 0 right).</summary>
    private static double* LsaRange(CT6* trace, int nLossType, int nSide)
    {
        // Loss types outside 0 to 4 give null, which GetLsaStart and GetLsaEnd turn into
        // UndefinedTraceValue.
        if (nLossType < 0 || nLossType > 4)
        {
            return null;
        }
        // Each type has two sides of two doubles. For example, type 2, left side: (2*2+1)*2 = 10,
        // so start and end are slots 10 and 11. Type 4, left side uses slots 18 and 19.
        return trace->m_adLsa + (nLossType * 2 + (nSide != 0 ? 1 : 0)) * 2;
    }

    internal static double GetLsaStart(CT6* trace, int nLossType, int nSide)
    {
        double* range = LsaRange(trace, nLossType, nSide);
        return range == null ? UndefinedTraceValue : range[0];
    }

    internal static double GetLsaEnd(CT6* trace, int nLossType, int nSide)
    {
        double* range = LsaRange(trace, nLossType, nSide);
        return range == null ? UndefinedTraceValue : range[1];
    }

    internal static double GetMaximumDistance(CT6* trace)
    {
        return trace->m_dMaximumDistance;
    }

    internal static double GetMaximumLoss(CT6* trace)
    {
        return trace->m_dMaximumLoss;
    }

    /// <summary>Recalculation: no analysis here.</summary>
    internal static void Recalculate(CT6* trace, int bForce)
    {
    }

    /// <summary>The trace's loss at a distance, as stored (no samples are held).</summary>
    internal static double GetLossAtDistance(CT6* trace, double dDistance)
    {
        return trace->m_dLossAtDistance;
    }

    internal static int GetDisplayMode(CT6* trace)
    {
        return trace->m_nDisplayMode;
    }

    internal static void GetDisplayExtents(CT6* trace, int nMode, double* dDistanceOrigin, double* dDistanceExtent, double* dDBOrigin, double* dDBExtent)
    {
        // A mode outside 0 to 3 writes none of the four outputs, so callers keep whatever they
        // held beforehand.
        if (nMode < 0 || nMode > 3)
        {
            return;
        }
        // The layout matches SetDisplayExtents, but nMode is used as given without mapping.
        // DISPLAY_FROM_END's extents are therefore read with 3.
        double* extents = trace->m_adDisplayExtents + nMode * 4;
        *dDistanceOrigin = extents[0];
        *dDistanceExtent = extents[1];
        *dDBOrigin = extents[2];
        *dDBExtent = extents[3];
    }

    internal static double GetRefractiveIndex(CT6* trace, int nIndex)
    {
        return trace->m_dRefractiveIndex;
    }

    internal static void SetRefractiveIndex(CT6* trace, int nIndex, double dIndex)
    {
        // The value is only stored; ApplyRefractiveIndex does not change anything after it.
        trace->m_dRefractiveIndex = dIndex;
    }

    /// <summary>Applies a changed refractive index: no analysis here.</summary>
    internal static void ApplyRefractiveIndex(CT6* trace)
    {
    }

    internal static double GetLength(CT6* trace)
    {
        return trace->m_dLength;
    }

    internal static double kbe(CT6* trace, double first, double second, double third, double* firstResult, double* secondResult)
    {
        *firstResult = trace->m_dResultKbeFirst;
        *secondResult = trace->m_dResultKbeSecond;
        // Both outputs and the return value come from fields stored in the trace; the three input
        // values do not change them.
        return trace->m_dResultKbe;
    }

    internal static double kbg(CT6* trace, double dAPosition, double dBPosition, int bManual, int* nReflFlags)
    {
        *nReflFlags = trace->m_nReflFlags;
        return trace->m_dResultKbg;
    }

    internal static double kbh(CT6* trace)
    {
        return trace->m_dResultKbh;
    }

    internal static double kbi(CT6* trace)
    {
        return trace->m_dResultKbi;
    }

    /// <summary>The index kbc found, 65535 for none.</summary>
    internal static ushort kbc(CT6* trace, int nFirst, int nSecond, double dThreshold)
    {
        // The cast keeps the low 16 bits. For example, a stored -1 becomes 65535, the value for
        // none.
        return (ushort)trace->m_nResultKbc;
    }

    internal static double GetLeftCursor(CT6* trace)
    {
        return trace->m_dLeftCursor;
    }

    internal static double GetRightCursor(CT6* trace)
    {
        return trace->m_dRightCursor;
    }

    internal static int GetCursorMode(CT6* trace)
    {
        return trace->m_nCursorMode;
    }

    internal static int GetGraphOption(CT6* trace)
    {
        return trace->m_nGraphOption;
    }
}
