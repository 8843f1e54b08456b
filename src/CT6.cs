using System.Runtime.InteropServices;

/// <summary>
/// The trace held at +216 of CTraceDoc: its settings, its measured results, the graph's stored
/// cursors and extents, and a slot pointing to the event table (Module1.Trace.cs reads and writes
/// them). The image ends at +2020, below the document's own fields at +2236.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 2020)]
public unsafe struct CT6
{
    public const int MaxEvents = 64;

    /// <summary>Address of the CT6Event[MaxEvents] block, allocated on first use.</summary>
    [FieldOffset(0)]
    public int m_pEvents;

    [FieldOffset(4)]
    public int m_nEvents;

    [FieldOffset(8)]
    public double m_dRange;

    [FieldOffset(16)]
    public int m_nPulseWidth;

    [FieldOffset(20)]
    public int m_nWavelength;

    [FieldOffset(24)]
    public double m_dAveragingTime;

    [FieldOffset(32)]
    public int m_bHasEndDistance;

    [FieldOffset(36)]
    public int m_nLaserCode;

    [FieldOffset(40)]
    public double m_dEndDistance;

    [FieldOffset(48)]
    public double m_dBackscatter;

    [FieldOffset(56)]
    public double m_dRefractiveIndex;

    [FieldOffset(64)]
    public double m_dMaximumDistance;

    [FieldOffset(72)]
    public double m_dMaximumLoss;

    [FieldOffset(80)]
    public double m_dLength;

    [FieldOffset(88)]
    public double m_dLossAtDistance;

    /// <summary>Display mode in the trace's numbering (the end mode is 3).</summary>
    [FieldOffset(108)]
    public int m_nDisplayMode;

    [FieldOffset(112)]
    public double m_dLeftCursor;

    [FieldOffset(120)]
    public double m_dRightCursor;

    /// <summary>The graph's cursor mode (+664) and its option at +628.</summary>
    [FieldOffset(128)]
    public int m_nCursorMode;

    [FieldOffset(132)]
    public int m_nGraphOption;

    /// <summary>Per trace mode 0..3: distance origin, distance extent, dB origin, dB extent.</summary>
    [FieldOffset(136)]
    public fixed double m_adDisplayExtents[16];

    /// <summary>Per loss type 0..4 and side (0 right, 1 left): LSA start and end.</summary>
    [FieldOffset(264)]
    public fixed double m_adLsa[20];

    /// <summary>The results kbi, kbh, kbg (with its reflectance flags), kbe and kbc report.</summary>
    [FieldOffset(424)]
    public double m_dResultKbi;

    [FieldOffset(432)]
    public double m_dResultKbh;

    [FieldOffset(440)]
    public double m_dResultKbg;

    [FieldOffset(448)]
    public int m_nReflFlags;

    [FieldOffset(452)]
    public int m_nResultKbc;

    [FieldOffset(456)]
    public double m_dResultKbe;

    [FieldOffset(464)]
    public double m_dResultKbeFirst;

    [FieldOffset(472)]
    public double m_dResultKbeSecond;

    /// <summary>Event n (0 to m_nEvents - 1, below MaxEvents), or null.</summary>
    public static CT6Event* Event(CT6* trace, int nEvent)
    {
        if (nEvent < 0 || nEvent >= trace->m_nEvents || nEvent >= MaxEvents)
        {
            return null;
        }
        if (trace->m_pEvents == 0)
        {
            trace->m_pEvents = (int)(nint)Module1.@new((uint)(MaxEvents * sizeof(CT6Event)));
        }
        return (CT6Event*)trace->m_pEvents + nEvent;
    }
}

/// <summary>One event of the trace's table.</summary>
[StructLayout(LayoutKind.Explicit, Size = 96)]
public struct CT6Event
{
    [FieldOffset(0)]
    public double m_dStart;

    [FieldOffset(8)]
    public double m_dEnd;

    [FieldOffset(16)]
    public double m_dLoss;

    [FieldOffset(24)]
    public double m_dReflectance;

    [FieldOffset(32)]
    public double m_dLeftCursor;

    [FieldOffset(40)]
    public double m_dRightCursor;

    [FieldOffset(48)]
    public double m_dLeftLsaStart;

    [FieldOffset(56)]
    public double m_dLeftLsaEnd;

    [FieldOffset(64)]
    public double m_dRightLsaStart;

    [FieldOffset(72)]
    public double m_dRightLsaEnd;

    [FieldOffset(80)]
    public int m_nFlags;

    [FieldOffset(84)]
    public int m_nLossMode;

    /// <summary>The comment's CString slot.</summary>
    [FieldOffset(88)]
    public CString m_comment;

    /// <summary>The event's code, one character as the graph's event codes hold it ('S' a splice, '>' an end).</summary>
    [FieldOffset(92)]
    public int m_nCode;
}
