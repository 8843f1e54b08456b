public partial class CTraceGraphBase : CWnd
{
    public override AFX_MSGMAP GetMessageMap()
    {
        return _GetBaseMessageMap();
    }

    public override int PreCreateWindow(CREATESTRUCT cs)
    {
        // If the base rejects the parameters, no class is registered.
        if (base.PreCreateWindow(cs) == 0)
        {
            return 0;
        }

        // Registers a class that redraws on resize and gets double-clicks, and makes the window
        // use it.
        Module1.graphWndClassName = Module1.AfxRegisterWndClass(
            CS_VREDRAW | CS_HREDRAW | CS_DBLCLKS,
            0,
            0,
            0);

        cs.lpszClass = Module1.graphWndClassName;

        return 1;
    }

    public int OnSize()
    {
        // Only sets a module-wide flag; no layout is done here.
        Module1.graphSizeFlag = 1;

        return 1;
    }
}
