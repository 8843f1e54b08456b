public partial class CTraceGraphBase
{
    /// <summary>The frame of the visible range, in client pixels (the thumbnail draws it).</summary>
    public tagRECT m_rectView;

    /// <summary>The extents that the full client area stands for, in km and dB.</summary>
    public double m_dBaseExtentX;
    public double m_dBaseExtentY;

    /// <summary>Set from a button-down in the thumbnail until the button is released: a drag.</summary>
    public int m_bFixed;

    /// <summary>The trace list whose position the window shows.</summary>
    public CTrcElementList m_pTraceList;

    protected override int ImageSize
    {
        get { return System.Math.Max(base.ImageSize, 200); }
    }

    /// <summary>The client width at +188, read by the pixel-to-km routines of Module1.</summary>
    public int m_nClientWidth
    {
        get { return ImageInt(188); }
        set { SetImageInt(188, value); }
    }

    public int m_nClientHeight
    {
        get { return ImageInt(192); }
        set { SetImageInt(192, value); }
    }

    /// <summary>Takes the trace list whose position the window stands for.</summary>
    public void SimulateScrollBarPos(CTrcElementList pList)
    {
        m_pTraceList = pList;
    }
}
