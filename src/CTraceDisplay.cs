/// <summary>
/// One trace on display. Its image is what Module1's CTraceDisplay routines read: the align and
/// stack permissions at +12 and +16, the event list (a CPtrList of CEventDisplay) at +128 and the
/// document slot at +16544.
/// </summary>
public class CTraceDisplay : CObject
{
    protected override int ImageSize
    {
        get { return 16548; }
    }
}
