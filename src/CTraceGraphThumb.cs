/*
 * Draws a small map of the trace graph with a frame, m_rectView, and lets the user drag to pan the
 * graph. SetViewport converts the graph's origin and extent into client pixels using the base
 * extents. A left press captures the mouse and stores the point; each move shifts the graph's
 * origin by the pixel delta, scaled back to graph units, and release frees the capture.
 */
using System;

public partial class CTraceGraphThumb : CTraceGraphBase
{
    public override AFX_MSGMAP GetMessageMap()
    {
        return _GetBaseMessageMap();
    }

    public override int PreCreateWindow(CREATESTRUCT cs)
    {
        if (base.PreCreateWindow(cs) == 0)
        {
            return 0;
        }

        cs.dwExStyle |= WS_EX_CLIENTEDGE;

        return 1;
    }

    public void OnLButtonDown(uint nFlags, CPoint point)
    {
        m_bFixed = 1;
        m_ptDrag = point;
        Module1.SetCapture(this);
    }

    public void OnMouseMove(uint nFlags, CPoint point)
    {
        if (m_bFixed != 0)
        {
            // The graph's view moves by the drag at SetViewport's scale; its paint moves the frame.
            CTraceGraph graph = ((CTraceGraphView)GetParent()).m_pGraph;
            // With width 200 and base extent 1000, a 10-pixel drag moves the origin 50 units.
            graph.m_dOriginX += (point.x - m_ptDrag.x) * m_dBaseExtentX / m_nClientWidth;
            graph.m_dOriginY += (point.y - m_ptDrag.y) * m_dBaseExtentY / m_nClientHeight;
            m_ptDrag = point;
            graph.Invalidate();
        }
    }

    public void OnLButtonUp(uint nFlags, CPoint point)
    {
        if (m_bFixed == 0)
        {
            return;
        }
        Module1.ReleaseCapture();
        m_bFixed = 0;
    }

    public new int OnCreate(CREATESTRUCT lpCreateStruct)
    {
        if (base.OnCreate(lpCreateStruct) == -1)
            return -1;

        return 0;
    }

    public void SimulateScrollBarPos(CTrcElementList pList)
    {
        base.SimulateScrollBarPos(pList);
        Invalidate();
    }

    public void SetViewport(
        double dOriginX,
        double dOriginY,
        double dExtentX,
        double dExtentY)
    {
        // Nonpositive base extents would make the scales infinite or negative.
        if (m_dBaseExtentX <= 0 || m_dBaseExtentY <= 0)
        {
            return;
        }

        double dScalingFactorX = m_nClientWidth / m_dBaseExtentX;
        var dScalingFactorY = m_nClientHeight / m_dBaseExtentY;

        // The frame is padded one pixel left and top, two right and bottom, and kept at least two
        // pixels across: scale 0.2, origin 100, extent 0 gives left 19, right 22.
        m_rectView.left = (int)(dOriginX * dScalingFactorX) - 1;
        m_rectView.top = (int)(dOriginY * dScalingFactorY) - 1;

        m_rectView.right = Math.Max(
            (int)((dOriginX + dExtentX) * dScalingFactorX) + 2,
            m_rectView.left + 2);
        m_rectView.bottom = Math.Max(
            (int)((dOriginY + dExtentY) * dScalingFactorY) + 2,
            m_rectView.top + 2);

        Invalidate();
    }

    public int OnEraseBkgnd(CDC pDC)
    {
        return 1;
    }
}
