// Stand-in for MFC's dialog data exchange: CDataExchange and the DDX_/DDV_ routines, exchanging
// with the controls of the Win32 window table and failing through CDataExchange.Fail.
using System.Globalization;

/// <summary>
/// One exchange between a dialog and its controls. Image: m_bSaveAndValidate at +0, the dialog's
/// image at +4 and the last control's id at +8.
/// </summary>
public unsafe class CDataExchange : CObject
{
    public CDataExchange(CWnd pDlgWnd, int bSaveAndValidate)
    {
        m_bSaveAndValidate = bSaveAndValidate;
        SetImageInt(4, pDlgWnd == null ? 0 : (int)pDlgWnd.m_pThis);
    }

    protected override int ImageSize
    {
        get { return 16; }
    }

    public int m_bSaveAndValidate
    {
        get { return ImageInt(0); }
        set { SetImageInt(0, value); }
    }

    public int m_idLastControl
    {
        get { return ImageInt(8); }
        set { SetImageInt(8, value); }
    }

    /// <summary>The control of the dialog with the id; a missing control stops the exchange.</summary>
    public int PrepareCtrl(int nIDC)
    {
        int hWndDlg = ImageInt(4) == 0 ? 0 : *(int*)(ImageInt(4) + 32);
        int hWndCtrl = hWndDlg == 0 ? 0 : Win32.FindChild(hWndDlg, nIDC);
        if (hWndCtrl == 0)
        {
            throw new CNotSupportedException("The dialog has no control " + nIDC + ".");
        }
        m_idLastControl = nIDC;
        return hWndCtrl;
    }

    /// <summary>On save the focus goes back to the last control; the exchange stops.</summary>
    public void Fail()
    {
        if (m_bSaveAndValidate != 0 && m_idLastControl != 0)
        {
            int hWndDlg = ImageInt(4) == 0 ? 0 : *(int*)(ImageInt(4) + 32);
            // On save this stub only moves the focus back to the last control. MFC also selects
            // all of that control's text when it is an edit control, and this stub keeps no record
            // of that.
            Win32.SetFocus(Win32.FindChild(hWndDlg, m_idLastControl));
        }
        throw new CUserException();
    }
}

internal unsafe partial class Module1
{
    private static CDataExchange Exchange(CDataExchange* pDX)
    {
        return (CDataExchange)CObject.FromImage((nint)pDX);
    }

    /// <summary>"%.*g" as the C runtime writes it.</summary>
    private static string FormatReal(double value, int nDigits)
    {
        return value.ToString("G" + nDigits, CultureInfo.InvariantCulture).Replace("E", "e");
    }

    private static void FailParse(CDataExchange dx, string prompt)
    {
        // The prompt is fixed English text, where MFC loads it from its own string resources
        // (AFX_IDP_PARSE_INT and its kin).
        AfxMessageBox(prompt, 0x30);
        dx.Fail();
    }

    internal static void DDX_Text(CDataExchange pDX, int nIDC, ref string value)
    {
        Win32Window control = Win32.Get(pDX.PrepareCtrl(nIDC));
        if (pDX.m_bSaveAndValidate != 0)
        {
            value = control.Text;
        }
        else
        {
            control.Text = value ?? "";
        }
    }

    internal static void DDX_Text(CDataExchange* pDX, int nIDC, CString* value)
    {
        string text = CString.Get(value);
        DDX_Text(Exchange(pDX), nIDC, ref text);
        if (Exchange(pDX).m_bSaveAndValidate != 0)
        {
            CString.Set(value, text);
        }
    }

    internal static void DDX_Text(CDataExchange* pDX, int nIDC, int* value)
    {
        CDataExchange dx = Exchange(pDX);
        Win32Window control = Win32.Get(dx.PrepareCtrl(nIDC));
        if (dx.m_bSaveAndValidate == 0)
        {
            control.Text = (*value).ToString(CultureInfo.InvariantCulture);
        }
        else
        {
            int parsed;
            if (!int.TryParse(control.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
            {
                FailParse(dx, "Please enter an integer.");
            }
            *value = parsed;
        }
    }

    internal static void DDX_Text(CDataExchange* pDX, int nIDC, uint* value)
    {
        CDataExchange dx = Exchange(pDX);
        Win32Window control = Win32.Get(dx.PrepareCtrl(nIDC));
        if (dx.m_bSaveAndValidate == 0)
        {
            control.Text = (*value).ToString(CultureInfo.InvariantCulture);
        }
        else
        {
            uint parsed;
            if (!uint.TryParse(control.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
            {
                FailParse(dx, "Please enter a positive integer.");
            }
            *value = parsed;
        }
    }

    internal static void DDX_Text(CDataExchange* pDX, int nIDC, float* value)
    {
        double d = *value;
        if (TextReal(Exchange(pDX), nIDC, ref d, 6))
        {
            *value = (float)d;
        }
    }

    internal static void DDX_Text(CDataExchange* pDX, int nIDC, double* value)
    {
        TextReal(Exchange(pDX), nIDC, ref *value, 15);
    }

    /// <summary>A real number with nDigits significant digits; true when the value was read back.</summary>
    private static bool TextReal(CDataExchange dx, int nIDC, ref double value, int nDigits)
    {
        Win32Window control = Win32.Get(dx.PrepareCtrl(nIDC));
        if (dx.m_bSaveAndValidate == 0)
        {
            control.Text = FormatReal(value, nDigits);
            return false;
        }
        double parsed;
        if (!double.TryParse(control.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
        {
            FailParse(dx, "Please enter a number.");
        }
        value = parsed;
        return true;
    }

    internal static void DDX_Check(CDataExchange* pDX, int nIDC, int* value)
    {
        CDataExchange dx = Exchange(pDX);
        int hWndCtrl = dx.PrepareCtrl(nIDC);
        if (dx.m_bSaveAndValidate != 0)
        {
            *value = SendMessage(hWndCtrl, BM_GETCHECK, 0, 0);
        }
        else
        {
            if (*value < 0 || *value > 2)
            {
                *value = 0;
            }
            SendMessage(hWndCtrl, BM_SETCHECK, (uint)*value, 0);
        }
    }

    /// <summary>
    /// The group of radio buttons that starts at nIDC and runs, in tab order, to the next control
    /// with WS_GROUP (0x20000): the index of the checked one, -1 for none.
    /// </summary>
    internal static void DDX_Radio(CDataExchange* pDX, int nIDC, int* value)
    {
        CDataExchange dx = Exchange(pDX);
        int hWndCtrl = dx.PrepareCtrl(nIDC);
        Win32Window first = Win32.Get(hWndCtrl);
        if (dx.m_bSaveAndValidate != 0)
        {
            *value = -1;
        }
        int iButton = 0;
        bool started = false;
        foreach (Win32Window w in Win32.Children(first.Parent))
        {
            if (w == first)
            {
                started = true;
            }
            else if (!started)
            {
                continue;
            }
            else if ((w.Style & 0x20000u) != 0)
            {
                break;
            }
            uint kind = w.Style & 0xFu;
            // Radio buttons are picked here by class name and button style 4 or 9. MFC instead
            // asks each control with WM_GETDLGCODE whether it answers DLGC_RADIOBUTTON.
            if (w.ClassName.ToLowerInvariant() != "button" || (kind != 4u && kind != 9u))
            {
                continue;
            }
            if (dx.m_bSaveAndValidate != 0)
            {
                if (w.Check != 0)
                {
                    *value = iButton;
                }
            }
            else
            {
                SendMessage(w.hWnd, BM_SETCHECK, iButton == *value ? 1u : 0u, 0);
            }
            iButton++;
        }
    }

    internal static void DDX_CBIndex(CDataExchange* pDX, int nIDC, int* index)
    {
        CDataExchange dx = Exchange(pDX);
        int hWndCtrl = dx.PrepareCtrl(nIDC);
        if (dx.m_bSaveAndValidate != 0)
        {
            *index = SendMessage(hWndCtrl, CB_GETCURSEL, 0, 0);
        }
        else
        {
            SendMessage(hWndCtrl, CB_SETCURSEL, (uint)*index, 0);
        }
    }

    /// <summary>Binds a control wrapper (its image) to the dialog's control with the id, once.</summary>
    internal static void DDX_Control(CDataExchange* pDX, int nIDC, CWnd* rControl)
    {
        // The stub only stores the control's handle at +32. MFC calls SubclassWindow, so the
        // wrapper receives the control's messages. Both skip the binding when a handle is already
        // set.
        if (*(int*)((nint)rControl + 32) == 0)
        {
            *(int*)((nint)rControl + 32) = Exchange(pDX).PrepareCtrl(nIDC);
        }
    }

    private static void FailMinMax(CDataExchange dx, string kind, string min, string max)
    {
        if (dx.m_bSaveAndValidate == 0)
        {
            return;
        }
        FailParse(dx, "Please enter " + kind + " between " + min + " and " + max + ".");
    }

    internal static void DDV_MinMaxInt(CDataExchange* pDX, int value, int minVal, int maxVal)
    {
        if (value < minVal || value > maxVal)
        {
            FailMinMax(Exchange(pDX), "an integer", minVal.ToString(CultureInfo.InvariantCulture), maxVal.ToString(CultureInfo.InvariantCulture));
        }
    }

    internal static void DDV_MinMaxUInt(CDataExchange* pDX, uint value, uint minVal, uint maxVal)
    {
        if (value < minVal || value > maxVal)
        {
            FailMinMax(Exchange(pDX), "an integer", minVal.ToString(CultureInfo.InvariantCulture), maxVal.ToString(CultureInfo.InvariantCulture));
        }
    }

    internal static void DDV_MinMaxFloat(CDataExchange* pDX, float* value, float minVal, float maxVal)
    {
        if (*value < minVal || *value > maxVal)
        {
            FailMinMax(Exchange(pDX), "a number", FormatReal(minVal, 6), FormatReal(maxVal, 6));
        }
    }

    internal static void DDV_MinMaxDouble(CDataExchange* pDX, double* value, double minVal, double maxVal)
    {
        if (*value < minVal || *value > maxVal)
        {
            FailMinMax(Exchange(pDX), "a number", FormatReal(minVal, 15), FormatReal(maxVal, 15));
        }
    }
}
