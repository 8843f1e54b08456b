internal unsafe partial class Module1
{
    /// <summary>The window class that CTraceGraphBase.PreCreateWindow registers.</summary>
    internal static string graphWndClassName;

    /// <summary>Set by CTraceGraphBase.OnSize when a graph window was resized.</summary>
    internal static int graphSizeFlag;

    /// <summary>Sets the left cursor (km) and redraws.</summary>
    internal static void SetLeftCursor(CTraceGraph* self, double dKm)
    {
        *(double*)((byte*)self + 648) = dKm;
        Invalidate((CWnd*)self, 1);
    }

    /// <summary>Sets the right cursor (km) and redraws.</summary>
    internal static void SetRightCursor(CTraceGraph* self, double dKm)
    {
        *(double*)((byte*)self + 656) = dKm;
        Invalidate((CWnd*)self, 1);
    }

    /// <summary>Sets the mode at +628 that the trace keeps (GetGraphOption reads it back, SetGraphOption stores it).</summary>
    internal static void SetGraphOption(CTraceGraph* self, int nMode)
    {
        *(int*)((byte*)self + 628) = nMode;
        Invalidate((CWnd*)self, 1);
    }

    /// <summary>The graph's horizontal scroll handler: the zoom codes of ZoomHorizontal.</summary>
    internal static void OnHScroll(CTraceGraph* self, uint nSBCode, uint nPos, CScrollBar* pScrollBar)
    {
        ZoomHorizontal(self, nSBCode, nPos, pScrollBar);
        Invalidate((CWnd*)self, 1);
    }

    /// <summary>The graph's vertical scroll handler: the zoom codes of ZoomVertical.</summary>
    internal static void OnVScroll(CTraceGraph* self, uint nSBCode, uint nPos, CScrollBar* pScrollBar)
    {
        ZoomVertical(self, nSBCode, nPos, pScrollBar);
        Invalidate((CWnd*)self, 1);
    }

    /// <summary>
    /// Pans the view by pixels: the origins move by the pixels' share of the extents over the
    /// client width (+188) and height (+192). An axis without a size does not move.
    /// </summary>
    internal static void PanByPixels(CTraceGraph* self, int nPixelsX, int nPixelsY)
    {
        int width = *(int*)((byte*)self + 188);
        int height = *(int*)((byte*)self + 192);
        if (width > 0)
        {
            *(double*)((byte*)self + 120) += nPixelsX * *(double*)((byte*)self + 136) / width;
        }
        if (height > 0)
        {
            *(double*)((byte*)self + 128) += nPixelsY * *(double*)((byte*)self + 144) / height;
        }
        Invalidate((CWnd*)self, 1);
    }

    private static void MoveGraphMarker(CTraceGraph* self, int nMarker, int nPixels)
    {
        ((CTraceGraph)CObject.FromImage((nint)self)).MoveMarker(nMarker, nPixels);
    }

    internal static void MoveMarker1(CTraceGraph* self, int nPixels)
    {
        MoveGraphMarker(self, 0, nPixels);
    }

    internal static void MoveMarker2(CTraceGraph* self, int nPixels)
    {
        MoveGraphMarker(self, 1, nPixels);
    }

    internal static void MoveMarker3(CTraceGraph* self, int nPixels)
    {
        MoveGraphMarker(self, 2, nPixels);
    }

    internal static void MoveMarker4(CTraceGraph* self, int nPixels)
    {
        MoveGraphMarker(self, 3, nPixels);
    }

    internal static void MoveMarker5(CTraceGraph* self, int nPixels)
    {
        MoveGraphMarker(self, 4, nPixels);
    }

    internal static void MoveMarker6(CTraceGraph* self, int nPixels)
    {
        MoveGraphMarker(self, 5, nPixels);
    }

    /// <summary>
    /// Resets the view to the full view: both extents to their maxima (code 7 of ZoomHorizontal
    /// and ZoomVertical) and both origins to 0, as IsFullView checks.
    /// </summary>
    internal static void ResetView(CTraceGraphBase* self)
    {
        ZoomHorizontal((CTraceGraph*)self, 7u, 0u, null);
        ZoomVertical((CTraceGraph*)self, 7u, 0u, null);
        *(double*)((byte*)self + 120) = 0d;
        *(double*)((byte*)self + 128) = 0d;
    }
}
