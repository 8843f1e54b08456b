/// <summary>
/// One trace on display. Its image is what Module1.4's CTraceDisplay routines read: the align and
/// stack permissions at +12 and +16, the event list (a CPtrList of CEventDisplay) at +128 and the
/// document slot at +16544.
/// </summary>
public class CTraceDisplay : CObject
{
    protected override int ImageSize
    {
        get { return 16548; }
    }

    public int m_bOKToAlign
    {
        get { return ImageInt(12); }
        set { SetImageInt(12, value); }
    }

    public int m_bOKToStack
    {
        get { return ImageInt(16); }
        set { SetImageInt(16, value); }
    }

    /// <summary>The CTraceDoc image address (a document slot, read through jhr).</summary>
    public int m_nDocument
    {
        get { return ImageInt(16544); }
        set { SetImageInt(16544, value); }
    }
}
