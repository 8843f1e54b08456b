// Stand-in for the Win32 window manager: a table of windows keyed by an int HWND, holding what the
// program sets and asks (class, id, parent, style, text, check state, list items, position ...).
using System.Collections.Generic;

public sealed class Win32Window
{
    public int hWnd;
    public string ClassName = "";
    public int Id;
    public int Parent;
    public uint Style;
    public uint ExStyle;
    public string Text = "";
    public int Check;
    public bool Visible;
    public bool Enabled = true;
    public tagRECT Rect;
    public readonly List<Win32ListItem> Items = new List<Win32ListItem>();
    public int CurSel = -1;
    public int Pos;
    public int RangeMin;
    public int RangeMax = 100;
    public int DefaultId;
    public readonly Dictionary<int, int> ItemHeights = new Dictionary<int, int>();

    /// <summary>The list view's image lists by kind (normal, small, state); ImageList is the normal one.</summary>
    public readonly int[] ImageLists = new int[3];
    public int Page;
    public int Font;
    public bool Redraw = true;
    public int TextLimit;
    public int ActiveChild;
    public int InvalidateCount;
    public readonly Dictionary<int, int> ColumnWidths = new Dictionary<int, int>();

    /// <summary>
    /// The window procedure a window object installs: it answers a message (wParam, lParam) or
    /// returns null to leave it to the stand-in's default handling.
    /// </summary>
    public System.Func<uint, uint, int, int?> WndProc;

    public int ImageList
    {
        get { return ImageLists[0]; }
        set { ImageLists[0] = value; }
    }
}

public sealed class Win32ListItem
{
    public string Text = "";
    public int Data;
    public bool Selected;
    public int State;
    public int Image;
    public readonly Dictionary<int, string> SubItems = new Dictionary<int, string>();
}

public static partial class Win32
{
    private static readonly Dictionary<int, Win32Window> s_windows = new Dictionary<int, Win32Window>();
    private static int s_nextHandle = 0x100;

    /// <summary>Creates a window in the table and returns its handle.</summary>
    public static int Create(string className, string text, uint style, int parent, int id)
    {
        int hWnd = s_nextHandle += 4;
        s_windows[hWnd] = new Win32Window
        {
            hWnd = hWnd, ClassName = className ?? "", Text = text ?? "", Style = style, Parent = parent, Id = id,
            Visible = (style & 0x10000000u) != 0,
        };
        return hWnd;
    }

    /// <summary>The window of a handle, or null for 0 or a destroyed handle.</summary>
    public static Win32Window Get(int hWnd)
    {
        Win32Window wnd;
        s_windows.TryGetValue(hWnd, out wnd);
        return wnd;
    }

    public static void Destroy(int hWnd)
    {
        s_windows.Remove(hWnd);
    }

    /// <summary>The child of parent with the control id, or 0.</summary>
    public static int FindChild(int parent, int id)
    {
        foreach (Win32Window wnd in s_windows.Values)
        {
            if (wnd.Parent == parent && wnd.Id == id)
            {
                return wnd.hWnd;
            }
        }
        return 0;
    }

    /// <summary>The children of parent in creation (tab) order.</summary>
    public static List<Win32Window> Children(int parent)
    {
        var children = new List<Win32Window>();
        foreach (Win32Window wnd in s_windows.Values)
        {
            if (wnd.Parent == parent)
            {
                children.Add(wnd);
            }
        }
        children.Sort((a, b) => a.hWnd.CompareTo(b.hWnd));
        return children;
    }
}

/// <summary>The answers of the window table to the messages the program sends.</summary>
public static unsafe partial class Win32
{
    private static bool IsClass(Win32Window w, string className)
    {
        return string.Equals(w.ClassName, className, System.StringComparison.OrdinalIgnoreCase);
    }

    private static int Clamp(Win32Window w, int pos)
    {
        return System.Math.Max(System.Math.Min(w.RangeMin, w.RangeMax), System.Math.Min(System.Math.Max(w.RangeMin, w.RangeMax), pos));
    }

    private static int ItemState(Win32ListItem item)
    {
        return (item.State & ~LVIS_SELECTED) | (item.Selected ? LVIS_SELECTED : 0);
    }

    private static void SetItemState(Win32ListItem item, int state, int mask)
    {
        item.State = (ItemState(item) & ~mask) | (state & mask);
        item.Selected = (item.State & LVIS_SELECTED) != 0;
    }

    /// <summary>Sends a message whose lParam is a value; unknown messages answer 0.</summary>
    public static int Send(int hWnd, uint msg, uint wParam, int lParam)
    {
        Win32Window w = Get(hWnd);
        if (w == null)
        {
            return 0;
        }
        int? answer = w.WndProc == null ? null : w.WndProc(msg, wParam, lParam);
        if (answer.HasValue)
        {
            return answer.Value;
        }
        int i = (int)wParam;
        bool inRange = i >= 0 && i < w.Items.Count;
        if (msg >= 0x400 && msg < 0x1000 && IsClass(w, WC_TRACKBAR))
        {
            switch (msg)
            {
                case TBM_GETPOS: return w.Pos;
                case TBM_GETRANGEMIN: return w.RangeMin;
                case TBM_GETRANGEMAX: return w.RangeMax;
                case TBM_SETPOS: w.Pos = Clamp(w, lParam); return 0;
                case TBM_SETRANGE: w.RangeMin = (short)lParam; w.RangeMax = (short)(lParam >> 16); w.Pos = Clamp(w, w.Pos); return 0;
                case TBM_SETRANGEMIN: w.RangeMin = lParam; w.Pos = Clamp(w, w.Pos); return 0;
                case TBM_SETRANGEMAX: w.RangeMax = lParam; w.Pos = Clamp(w, w.Pos); return 0;
            }
            return 0;
        }
        if (msg >= 0x400 && msg < 0x1000 && IsClass(w, WC_UPDOWN))
        {
            // RangeMin is the lower end, RangeMax the upper, as UDM_SETRANGE packs them.
            int previous = w.Pos;
            switch (msg)
            {
                case UDM_SETRANGE: w.RangeMax = (short)lParam; w.RangeMin = (short)(lParam >> 16); return 0;
                case UDM_GETRANGE: return (w.RangeMax & 0xFFFF) | (w.RangeMin << 16);
                case UDM_SETRANGE32: w.RangeMin = i; w.RangeMax = lParam; return 0;
                case UDM_SETPOS: w.Pos = Clamp(w, (short)lParam); return previous;
                case UDM_GETPOS: return w.Pos & 0xFFFF;
                case UDM_GETPOS32: return w.Pos;
            }
            return 0;
        }
        switch (msg)
        {
            case WM_SETREDRAW: w.Redraw = wParam != 0; return 0;
            case WM_SETFONT: w.Font = i; return 0;
            case WM_GETFONT: return w.Font;
            case WM_MDIACTIVATE: w.ActiveChild = i; return 0;
            case WM_MDIGETACTIVE: return w.ActiveChild;
            case EM_LIMITTEXT: w.TextLimit = i; return 0;
            case BM_GETCHECK: return w.Check;
            case BM_SETCHECK: w.Check = i; return 0;
            case DM_GETDEFID: return w.DefaultId == 0 ? 0 : (w.DefaultId & 0xFFFF) | (DC_HASDEFID << 16);
            case DM_SETDEFID: w.DefaultId = i; return 1;
            case BFFM_SETSELECTIONW: return SendText(hWnd, msg, wParam, lParam == 0 ? "" : new string((char*)lParam));
            case CB_GETCOUNT:
            case LB_GETCOUNT:
            case LVM_GETITEMCOUNT:
            case TCM_GETITEMCOUNT:
                return w.Items.Count;
            case CB_GETCURSEL:
            case LB_GETCURSEL:
            case TCM_GETCURSEL:
                return w.CurSel;
            case CB_SETCURSEL:
            case LB_SETCURSEL:
                w.CurSel = inRange ? i : -1;
                return w.CurSel;
            case TCM_SETCURSEL:
                int previousTab = w.CurSel;
                w.CurSel = inRange ? i : w.CurSel;
                return inRange ? previousTab : -1;
            case CB_RESETCONTENT:
            case LB_RESETCONTENT:
            case LVM_DELETEALLITEMS:
            case TCM_DELETEALLITEMS:
                w.Items.Clear();
                w.CurSel = -1;
                return msg >= 0x1000 ? 1 : 0;
            case CB_GETITEMDATA:
            case LB_GETITEMDATA:
                return inRange ? w.Items[i].Data : -1;
            case CB_SETITEMDATA:
            case LB_SETITEMDATA:
                if (!inRange)
                {
                    return -1;
                }
                w.Items[i].Data = lParam;
                return 1;
            case LB_SETITEMHEIGHT:
                if ((lParam & 0xFFFF) > 255)
                {
                    return -1;
                }
                w.ItemHeights[i] = lParam & 0xFFFF;
                return 0;
            case LB_GETITEMHEIGHT:
                int height;
                return w.ItemHeights.TryGetValue(i, out height) || w.ItemHeights.TryGetValue(0, out height) ? height : 0;
            case LVM_SETIMAGELIST:
                if (i < 0 || i > 2)
                {
                    return 0;
                }
                int previousList = w.ImageLists[i];
                w.ImageLists[i] = lParam;
                return previousList;
            case LVM_DELETEITEM:
                if (!inRange)
                {
                    return 0;
                }
                w.Items.RemoveAt(i);
                return 1;
            case LVM_GETNEXTITEM:
                // Searches after wParam (-1: from the start) for an item with all the LVNI_ state bits.
                for (int k = System.Math.Max(i + 1, 0); k < w.Items.Count; k++)
                {
                    if ((ItemState(w.Items[k]) & (lParam & 0xFF)) == (lParam & 0xFF))
                    {
                        return k;
                    }
                }
                return -1;
            case LVM_GETITEMSTATE:
                return inRange ? ItemState(w.Items[i]) & lParam : 0;
            case LVM_GETSELECTEDCOUNT:
                return w.Items.FindAll(item => (ItemState(item) & LVIS_SELECTED) != 0).Count;
            case LVM_GETCOLUMNWIDTH:
                int width;
                return w.ColumnWidths.TryGetValue(i, out width) ? width : 0;
            case LVM_SETCOLUMNWIDTH:
                w.ColumnWidths[i] = (short)lParam;
                return 1;
        }
        return 0;
    }

    /// <summary>Sends a message whose lParam is text: adding, finding and selecting strings, window text.</summary>
    public static int SendText(int hWnd, uint msg, uint wParam, string text)
    {
        Win32Window w = Get(hWnd);
        if (w == null)
        {
            return 0;
        }
        text = text ?? "";
        switch (msg)
        {
            case WM_SETTEXT:
            case BFFM_SETSELECTIONW:
                w.Text = text;
                return 1;
            case CB_ADDSTRING:
            case LB_ADDSTRING:
                int index = w.Items.Count;
                if ((w.Style & (msg == CB_ADDSTRING ? CBS_SORT : LBS_SORT)) != 0)
                {
                    index = w.Items.FindIndex(item => string.Compare(item.Text, text, System.StringComparison.OrdinalIgnoreCase) > 0);
                    index = index < 0 ? w.Items.Count : index;
                }
                w.Items.Insert(index, new Win32ListItem { Text = text });
                return index;
            case CB_SELECTSTRING:
            case LB_SELECTSTRING:
                // The first item after wParam (wrapping round) whose text starts with the string.
                int n = w.Items.Count;
                for (int k = 1; k <= n; k++)
                {
                    int j = (((int)wParam + k) % n + n) % n;
                    if (w.Items[j].Text.StartsWith(text, System.StringComparison.OrdinalIgnoreCase))
                    {
                        w.CurSel = j;
                        return j;
                    }
                }
                return -1;
        }
        return 0;
    }

    /// <summary>Sends a message whose lParam is a pointer: text, or a list view item.</summary>
    public static int Send(int hWnd, uint msg, uint wParam, void* lParam)
    {
        Win32Window w = Get(hWnd);
        if (w == null)
        {
            return 0;
        }
        switch (msg)
        {
            case WM_SETTEXT:
            case CB_ADDSTRING:
            case LB_ADDSTRING:
            case CB_SELECTSTRING:
            case LB_SELECTSTRING:
                return SendText(hWnd, msg, wParam, lParam == null ? "" : new string((char*)lParam));
            case BFFM_SETSELECTIONW:
                if (!IsClass(w, WC_UPDOWN))
                {
                    return SendText(hWnd, msg, wParam, lParam == null ? "" : new string((char*)lParam));
                }
                break;
            case LVM_SETITEMSTATE:
            case LVM_GETITEMW:
            case LVM_SETITEMW:
            case LVM_INSERTITEMW:
                return SendItem(w, msg, (int)wParam, (tagLVITEMW*)lParam);
        }
        return Send(hWnd, msg, wParam, (int)(nint)lParam);
    }

    private static int SendItem(Win32Window w, uint msg, int index, tagLVITEMW* lv)
    {
        if (lv == null)
        {
            return 0;
        }
        if (msg == LVM_SETITEMSTATE)
        {
            foreach (Win32ListItem each in index == -1 ? w.Items : index >= 0 && index < w.Items.Count ? w.Items.GetRange(index, 1) : new System.Collections.Generic.List<Win32ListItem>())
            {
                SetItemState(each, (int)lv->state, (int)lv->stateMask);
            }
            return index == -1 || index >= 0 && index < w.Items.Count ? 1 : 0;
        }
        Win32ListItem item;
        if (msg == LVM_INSERTITEMW)
        {
            index = System.Math.Max(0, System.Math.Min(lv->iItem, w.Items.Count));
            item = new Win32ListItem();
            w.Items.Insert(index, item);
        }
        else if (lv->iItem >= 0 && lv->iItem < w.Items.Count)
        {
            index = lv->iItem;
            item = w.Items[index];
        }
        else
        {
            return msg == LVM_INSERTITEMW ? -1 : 0;
        }
        if (msg == LVM_GETITEMW)
        {
            if ((lv->mask & LVIF_TEXT) != 0 && lv->pszText != 0 && lv->cchTextMax > 0)
            {
                string text = lv->iSubItem == 0 ? item.Text : item.SubItems.GetValueOrDefault(lv->iSubItem, "");
                int length = System.Math.Min(text.Length, lv->cchTextMax - 1);
                char* buffer = (char*)lv->pszText;
                for (int k = 0; k < length; k++)
                {
                    buffer[k] = text[k];
                }
                buffer[length] = '\0';
            }
            lv->iImage = (lv->mask & LVIF_IMAGE) != 0 ? item.Image : lv->iImage;
            lv->lParam = (lv->mask & LVIF_PARAM) != 0 ? item.Data : lv->lParam;
            lv->state = (lv->mask & LVIF_STATE) != 0 ? (uint)ItemState(item) & lv->stateMask : lv->state;
            return 1;
        }
        if ((lv->mask & LVIF_TEXT) != 0 && lv->pszText != -1)
        {
            string text = lv->pszText == 0 ? "" : new string((char*)lv->pszText);
            if (lv->iSubItem == 0)
            {
                item.Text = text;
            }
            else
            {
                item.SubItems[lv->iSubItem] = text;
            }
        }
        if (lv->iSubItem == 0)
        {
            item.Image = (lv->mask & LVIF_IMAGE) != 0 ? lv->iImage : item.Image;
            item.Data = (lv->mask & LVIF_PARAM) != 0 ? lv->lParam : item.Data;
            if ((lv->mask & LVIF_STATE) != 0)
            {
                SetItemState(item, (int)lv->state, (int)lv->stateMask);
            }
        }
        return msg == LVM_INSERTITEMW ? index : 1;
    }
}
