// Stand-in for MFC's window classes (CWnd, CFrameWnd, CMDIChildWnd, CControlBar, CDialogBar, CDialog,
// CPropertyPage, CWinApp): windows live in the Win32 window table; a CWnd's image holds the HWND at +32.
using System.Collections.Generic;
using System.Reflection;

/// <summary>The creation parameters that PreCreateWindow may change.</summary>
public class CREATESTRUCT
{
    public int hMenu;
    public int hwndParent;
    public int cy;
    public int cx;
    public int y;
    public int x;
    public int style;
    public string lpszName;
    public string lpszClass;
    public uint dwExStyle;
}

public unsafe partial class CWnd : CCmdTarget
{
    private static readonly Dictionary<int, CWnd> s_windowsByHandle = new Dictionary<int, CWnd>();

    protected override int ImageSize
    {
        get { return 116; }
    }

    public int m_hWnd
    {
        get { return ImageInt(32); }
        set { SetImageInt(32, value); }
    }

    /// <summary>Called from a class derived from CWnd: the map of its base (CWnd's own).</summary>
    protected static AFX_MSGMAP _GetBaseMessageMap()
    {
        return AFX_MSGMAP.Of(typeof(CWnd));
    }

    /// <summary>The one object of a handle: the window's own, or one made (and kept) for it; null for 0.</summary>
    public static CWnd FromHandle(int hWnd)
    {
        if (hWnd == 0)
        {
            return null;
        }
        CWnd wnd;
        if (!s_windowsByHandle.TryGetValue(hWnd, out wnd))
        {
            wnd = new CWnd();
            wnd.Attach(hWnd);
        }
        return wnd;
    }

    public int Attach(int hWndNew)
    {
        if (hWndNew == 0)
        {
            return 0;
        }
        m_hWnd = hWndNew;
        s_windowsByHandle[hWndNew] = this;
        return 1;
    }

    public int Detach()
    {
        int hWnd = m_hWnd;
        if (hWnd != 0)
        {
            s_windowsByHandle.Remove(hWnd);
        }
        m_hWnd = 0;
        return hWnd;
    }

    public virtual int PreCreateWindow(CREATESTRUCT cs)
    {
        return 1;
    }

    public virtual int Create(string lpszClassName, string lpszWindowName, uint dwStyle, tagRECT rect, CWnd pParentWnd, int nID)
    {
        return CreateEx(0, lpszClassName, lpszWindowName, dwStyle, rect, pParentWnd, nID);
    }

    /// <summary>
    /// Runs PreCreateWindow, makes the window in the table and attaches it, then sends WM_CREATE:
    /// the most derived OnCreate(CREATESTRUCT) handles it; -1 destroys the window and fails.
    /// </summary>
    public int CreateEx(uint dwExStyle, string lpszClassName, string lpszWindowName, uint dwStyle, tagRECT rect, CWnd pParentWnd, int nID)
    {
        var cs = new CREATESTRUCT
        {
            dwExStyle = dwExStyle, lpszClass = lpszClassName, lpszName = lpszWindowName, style = (int)dwStyle,
            x = rect.left, y = rect.top, cx = rect.right - rect.left, cy = rect.bottom - rect.top,
            hwndParent = Module1.GetSafeHwnd(pParentWnd), hMenu = nID,
        };
        if (PreCreateWindow(cs) == 0)
        {
            return 0;
        }
        int hWnd = Win32.Create(cs.lpszClass, cs.lpszName, (uint)cs.style, cs.hwndParent, cs.hMenu);
        Win32Window w = Win32.Get(hWnd);
        w.Rect = new tagRECT { left = cs.x, top = cs.y, right = cs.x + cs.cx, bottom = cs.y + cs.cy };
        Attach(hWnd);
        for (System.Type type = GetType(); type != typeof(CCmdTarget); type = type.BaseType)
        {
            MethodInfo handler = type.GetMethod("OnCreate", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly,
                null, new[] { typeof(CREATESTRUCT) }, null);
            if (handler != null)
            {
                if ((int)handler.Invoke(this, new object[] { cs }) == -1)
                {
                    DestroyWindow();
                    return 0;
                }
                break;
            }
        }
        return 1;
    }

    public int DestroyWindow()
    {
        int hWnd = Detach();
        return hWnd == 0 ? 0 : Win32.DestroyWindow(hWnd);
    }

    /// <summary>The default window procedure: nothing to do, the result is 0.</summary>
    public int Default()
    {
        return 0;
    }

    public int OnCreate(CREATESTRUCT lpCreateStruct)
    {
        return Default();
    }

    public void OnRButtonDown(uint nFlags, CPoint point)
    {
        Default();
    }

    public HBRUSH OnCtlColor(CDC pDC, CWnd pWnd, uint nCtlColor)
    {
        return new HBRUSH { unused = Default() };
    }

    public CWnd GetDlgItem(int nID)
    {
        return FromHandle(Module1.GetDlgItem(m_hWnd, nID));
    }

    public void SetDlgItemText(int nID, string lpszString)
    {
        Module1.SetDlgItemTextW(m_hWnd, nID, lpszString);
    }

    public int ShowWindow(int nCmdShow)
    {
        return Win32.ShowWindow(m_hWnd, nCmdShow);
    }

    public int IsWindowVisible()
    {
        Win32Window w = Win32.Get(m_hWnd);
        return w != null && w.Visible ? 1 : 0;
    }

    public void Invalidate(int bErase = 1)
    {
        Module1.InvalidateRect(m_hWnd, null, bErase);
    }

    /// <summary>Moves and sizes the window (in its parent's client coordinates), then sends WM_SIZE.</summary>
    public void MoveWindow(tagRECT lpRect)
    {
        Win32.Get(m_hWnd).Rect = lpRect;
        SendTo(m_hWnd, "OnSize", 0u, lpRect.right - lpRect.left, lpRect.bottom - lpRect.top);
    }

    /// <summary>
    /// Delivers a message to the window's object as its message map does: the public handler of
    /// that name runs (WM_SIZE: OnSize, WM_PAINT: OnPaint); one without parameters gets none.
    /// </summary>
    internal static void SendTo(int hWnd, string name, params object[] args)
    {
        CWnd wnd;
        MethodInfo handler = s_windowsByHandle.TryGetValue(hWnd, out wnd) ? wnd.GetType().GetMethod(name) : null;
        handler?.Invoke(wnd, handler.GetParameters().Length == 0 ? null : args);
    }

    /// <summary>Takes the focus; the window that had it.</summary>
    public CWnd SetFocus()
    {
        return FromHandle(Win32.SetFocus(m_hWnd));
    }

    public CWnd GetParent()
    {
        return FromHandle(Module1.GetParent(m_hWnd));
    }

    /// <summary>The nearest frame window among the parents, or null.</summary>
    public CFrameWnd GetParentFrame()
    {
        if (m_hWnd == 0)
        {
            return null;
        }
        for (CWnd parent = GetParent(); parent != null; parent = parent.GetParent())
        {
            CFrameWnd frame = parent as CFrameWnd;
            if (frame != null)
            {
                return frame;
            }
        }
        return null;
    }

    protected virtual void DoDataExchange(CDataExchange pDX)
    {
    }

    /// <summary>
    /// Runs DoDataExchange: 1 when it completes; 0 when a check failed (the user has been told) or
    /// another MFC exception stopped it (reported in a message box).
    /// </summary>
    public int UpdateData(int bSaveAndValidate = 1)
    {
        var dx = new CDataExchange(this, bSaveAndValidate);
        try
        {
            DoDataExchange(dx);
            return 1;
        }
        catch (CUserException)
        {
            return 0;
        }
        catch (CException e)
        {
            Module1.AfxMessageBox(e.Message, 0x10);
            return 0;
        }
    }
}

public class CFrameWnd : CWnd
{
    public CView m_pViewActive;

    public override int PreCreateWindow(CREATESTRUCT cs)
    {
        if (cs.lpszClass == null)
        {
            cs.lpszClass = "AfxFrameOrView";
        }
        cs.dwExStyle |= WS_EX_CLIENTEDGE;
        return 1;
    }

    public CView GetActiveView()
    {
        return m_pViewActive;
    }

    /// <summary>The old view is told it lost activation; the new one, when bNotify, that it has it.</summary>
    public virtual void SetActiveView(CView pViewNew, int bNotify = 1)
    {
        CView pViewOld = m_pViewActive;
        if (pViewNew == pViewOld)
        {
            return;
        }
        m_pViewActive = null;
        if (pViewOld != null)
        {
            pViewOld.OnActivateView(0, pViewNew, pViewOld);
        }
        m_pViewActive = pViewNew;
        if (pViewNew != null && bNotify != 0)
        {
            pViewNew.OnActivateView(1, pViewNew, pViewOld);
        }
    }

    /// <summary>
    /// Every view among the frame's descendants gets OnInitialUpdate; the first becomes active if
    /// none is; bMakeVisible shows a frame that is not yet visible.
    /// </summary>
    public void InitialUpdateFrame(CDocument pDoc, int bMakeVisible)
    {
        var views = new List<CView>();
        CollectViews(m_hWnd, views);
        foreach (CView view in views)
        {
            view.OnInitialUpdate();
        }
        if (m_pViewActive == null && views.Count > 0)
        {
            SetActiveView(views[0]);
        }
        if (bMakeVisible != 0 && IsWindowVisible() == 0)
        {
            ShowWindow(SW_SHOWNORMAL);
        }
    }

    private static void CollectViews(int hWnd, List<CView> views)
    {
        foreach (Win32Window child in Win32.Children(hWnd))
        {
            CView view = FromHandle(child.hWnd) as CView;
            if (view != null)
            {
                views.Add(view);
            }
            CollectViews(child.hWnd, views);
        }
    }
}

public class CMDIChildWnd : CFrameWnd
{
    protected static new AFX_MSGMAP _GetBaseMessageMap()
    {
        return AFX_MSGMAP.Of(typeof(CMDIChildWnd));
    }

    public static CRuntimeClass GetThisClass()
    {
        return CRuntimeClass.Of(typeof(CMDIChildWnd));
    }

    /// <summary>An MDI child is always a child window.</summary>
    public override int PreCreateWindow(CREATESTRUCT cs)
    {
        cs.style |= 0x40000000;
        return base.PreCreateWindow(cs);
    }
}

public class CControlBar : CWnd
{
}

public class CDialogBar : CControlBar
{
    protected static new AFX_MSGMAP _GetBaseMessageMap()
    {
        return AFX_MSGMAP.Of(typeof(CDialogBar));
    }

    /// <summary>
    /// Creates the bar as a visible child of pParentWnd with id nID and, as the window manager does
    /// from the template nIDTemplate, its controls: the caller passes them as (id, window class) in
    /// template order. The controls then get the members' values (UpdateData(0)), as MFC's
    /// WM_INITDIALOG handler of a dialog bar does.
    /// </summary>
    public int Create(CWnd pParentWnd, int nIDTemplate, uint nStyle, int nID, params (int nID, string lpszClass)[] controls)
    {
        int hWnd = Win32.Create("#32770", "", 0x50000000u, Module1.GetSafeHwnd(pParentWnd), nID);
        Attach(hWnd);
        foreach ((int id, string className) in controls)
        {
            Win32.Create(className, "", 0x50000000u, hWnd, id);
        }
        UpdateData(0);
        return 1;
    }
}

public class CDialog : CWnd
{
}

public class CPropertyPage : CDialog
{
}

public class CWinApp : CCmdTarget
{
}
