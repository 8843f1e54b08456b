// Stand-in for the Win32 window manager: a table of windows keyed by an int HWND, holding what the
// program sets and asks (class, id, parent, style, text, check state, list items, position ...).
using System.Collections.Generic;

/// <summary>
/// Keeps each window the program creates in a table keyed by handle and answers its messages from
/// the stored fields, so what one message sets a later message reads back; nothing is drawn and no
/// window procedure runs. Messages this stub does not handle answer 0, where a real window would
/// pass them to its window procedure.
/// </summary>
public sealed class Win32Window
{
    public int hWnd;
    public string ClassName = "";
    public int Id;
    public int Parent;
    public uint Style;
    public string Text = "";
    public int Check;
    public bool Visible;
    public bool Enabled = true;
    public bool Ended;
    public tagRECT Rect;
    public readonly List<Win32ListItem> Items = new List<Win32ListItem>();
    public int CurSel = -1;
    public int Pos;
    public int RangeMin;
    public int RangeMax = 100;
    public int DefaultId;
    public readonly Dictionary<int, int> ItemHeights = new Dictionary<int, int>();

    /// <summary>The list view's image lists by kind (LVSIL_NORMAL, _SMALL, _STATE ...).</summary>
    public readonly int[] ImageLists = new int[4];
    public int Font;
    public readonly Dictionary<int, int> ColumnWidths = new Dictionary<int, int>();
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
            Visible = (style & 0x10000000u) != 0, Enabled = (style & 0x08000000u) == 0,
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
    private static int ItemState(Win32ListItem item)
    {
        return (item.State & ~LVIS_SELECTED) | (item.Selected ? LVIS_SELECTED : 0);
    }

    private static void SetItemState(Win32ListItem item, int state, int mask)
    {
        item.State = (ItemState(item) & ~mask) | (state & mask);
        item.Selected = (item.State & LVIS_SELECTED) != 0;
    }

    /// <summary>Sends a message whose lParam is a value (or an arena address); others answer 0.</summary>
    public static int Send(int hWnd, uint msg, uint wParam, int lParam)
    {
        Win32Window w = Get(hWnd);
        if (w == null)
        {
            return 0;
        }
        int i = (int)wParam;
        bool inRange = i >= 0 && i < w.Items.Count;
        int previous = w.Pos;
        // UDM_SETPOS shares its number with BFFM_SETSELECTIONW, whose senders pass a pointer.
        if (msg == TBM_SETPOS && w.ClassName == WC_TRACKBAR || msg == UDM_SETPOS)
        {
            int low = System.Math.Min(w.RangeMin, w.RangeMax);
            int position = msg == UDM_SETPOS ? (short)lParam : lParam;
            w.Pos = System.Math.Max(low, System.Math.Min(System.Math.Max(w.RangeMin, w.RangeMax), position));
            return msg == UDM_SETPOS ? previous : 0;
        }
        switch (msg)
        {
            case WM_SETFONT: w.Font = i; return 0;
            case WM_GETFONT: return w.Font;
            case BM_GETCHECK: return w.Check;
            case BM_SETCHECK: w.Check = i; return 0;
            case UDM_GETPOS: return w.Pos & 0xFFFF;
            case DM_GETDEFID:
                return w.DefaultId == 0 ? 0 : (w.DefaultId & 0xFFFF) | (DC_HASDEFID << 16);
            case CB_ADDSTRING:
            case LB_ADDSTRING:
            case CB_SELECTSTRING:
            case LVM_SETITEMSTATE:
            case LVM_GETITEMW:
            case LVM_SETITEMW:
            case LVM_INSERTITEMW:
                // lParam is the arena address of the text or the item.
                return Send(hWnd, msg, wParam, (void*)lParam);
            case CB_GETCOUNT:
            case LB_GETCOUNT:
            case LVM_GETITEMCOUNT:
                return w.Items.Count;
            case CB_GETCURSEL:
            case LB_GETCURSEL:
                return w.CurSel;
            case CB_SETCURSEL:
            case LB_SETCURSEL:
                w.CurSel = inRange ? i : -1;
                return w.CurSel;
            case TCM_SETCURSEL:
                previous = w.CurSel;
                w.CurSel = inRange ? i : w.CurSel;
                return inRange ? previous : -1;
            case CB_RESETCONTENT:
            case LB_RESETCONTENT:
                w.Items.Clear();
                w.CurSel = -1;
                return 0;
            case CB_GETITEMDATA:
            case LB_GETITEMDATA:
                return inRange ? w.Items[i].Data : -1;
            case CB_SETITEMDATA:
            case LB_SETITEMDATA:
                if (inRange)
                {
                    w.Items[i].Data = lParam;
                }
                return inRange ? 1 : -1;
            case LB_SETITEMHEIGHT:
                w.ItemHeights[i] = lParam & 0xFFFF;
                return 0;
            case LB_GETITEMHEIGHT:
                return w.ItemHeights.GetValueOrDefault(i, w.ItemHeights.GetValueOrDefault(0));
            case LVM_SETIMAGELIST:
                previous = w.ImageLists[i & 3];
                w.ImageLists[i & 3] = lParam;
                return previous;
            case LVM_DELETEITEM:
                if (inRange)
                {
                    w.Items.RemoveAt(i);
                }
                return inRange ? 1 : 0;
            case LVM_GETNEXTITEM:
                // The first item after wParam (-1: from the start) that has all the LVNI_ state bits.
                for (int k = System.Math.Max(i + 1, 0); k < w.Items.Count; k++)
                {
                    // Only the low byte of the flags counts, so direction flags such as LVNI_ABOVE
                    // and LVNI_BELOW are ignored and the search always runs forward by index,
                    // unlike a real list view, which follows the direction given.
                    if ((ItemState(w.Items[k]) & lParam & 0xFF) == (lParam & 0xFF))
                    {
                        return k;
                    }
                }
                return -1;
            case LVM_GETSELECTEDCOUNT:
                return w.Items.FindAll(item => (ItemState(item) & LVIS_SELECTED) != 0).Count;
            case LVM_GETCOLUMNWIDTH:
                return w.ColumnWidths.GetValueOrDefault(i);
            case LVM_SETCOLUMNWIDTH:
                // The width is stored as given, so LVSCW_AUTOSIZE (-1) and
                // LVSCW_AUTOSIZE_USEHEADER (-2) read back as -1 and -2, where a real list view
                // computes a width from its items or header.
                w.ColumnWidths[i] = (short)lParam;
                return 1;
        }
        return 0;
    }

    /// <summary>Sends a message whose lParam is text: adding or selecting a string, the folder to select.</summary>
    public static int SendText(int hWnd, uint msg, uint wParam, string text)
    {
        Win32Window w = Get(hWnd);
        if (w == null)
        {
            return 0;
        }
        text = text ?? "";
        if (msg == CB_ADDSTRING || msg == LB_ADDSTRING)
        {
            w.Items.Add(new Win32ListItem { Text = text });
            return w.Items.Count - 1;
        }
        if (msg == CB_SELECTSTRING)
        {
            // The first item after wParam, wrapping round, whose text starts with the string.
            for (int k = 1; k <= w.Items.Count; k++)
            {
                int j = (int)(((long)(int)wParam + k + w.Items.Count) % w.Items.Count);
                if (w.Items[j].Text.StartsWith(text, System.StringComparison.OrdinalIgnoreCase))
                {
                    w.CurSel = j;
                    return j;
                }
            }
            return -1;
        }
        // Any other message lands here and stores the string as the window's text,
        // BFFM_SETSELECTIONW among them; a real browse dialog selects that folder in its tree
        // instead and leaves its title as it was.
        w.Text = text;
        return 1;
    }

    /// <summary>Sends a message whose lParam is a pointer: text, or a list view item.</summary>
    public static int Send(int hWnd, uint msg, uint wParam, void* lParam)
    {
        Win32Window w = Get(hWnd);
        if (w == null)
        {
            return 0;
        }
        if (msg == CB_ADDSTRING || msg == LB_ADDSTRING || msg == CB_SELECTSTRING || msg == BFFM_SETSELECTIONW)
        {
            return SendText(hWnd, msg, wParam, lParam == null ? "" : new string((char*)lParam));
        }
        tagLVITEMW* lv = (tagLVITEMW*)lParam;
        if (msg != LVM_SETITEMSTATE && (msg < LVM_GETITEMW || msg > LVM_INSERTITEMW))
        {
            return Send(hWnd, msg, wParam, (int)(nint)lParam);
        }
        if (lv == null)
        {
            return 0;
        }
        int index = msg == LVM_SETITEMSTATE ? (int)wParam : msg == LVM_INSERTITEMW ? System.Math.Max(0, System.Math.Min(lv->iItem, w.Items.Count)) : lv->iItem;
        if (msg == LVM_INSERTITEMW)
        {
            w.Items.Insert(index, new Win32ListItem());
        }
        if (msg == LVM_SETITEMSTATE && index == -1)
        {
            w.Items.ForEach(each => SetItemState(each, (int)lv->state, (int)lv->stateMask));
            return 1;
        }
        if (index < 0 || index >= w.Items.Count)
        {
            return 0;
        }
        Win32ListItem item = w.Items[index];
        if (msg == LVM_SETITEMSTATE)
        {
            SetItemState(item, (int)lv->state, (int)lv->stateMask);
            return 1;
        }
        if (msg == LVM_GETITEMW)
        {
            string text = lv->iSubItem == 0 ? item.Text : item.SubItems.GetValueOrDefault(lv->iSubItem, "");
            for (int k = 0; (lv->mask & LVIF_TEXT) != 0 && lv->pszText != 0 && k < lv->cchTextMax; k++)
            {
                ((char*)lv->pszText)[k] = k < text.Length && k < lv->cchTextMax - 1 ? text[k] : '\0';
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
            SetItemState(item, (int)lv->state, (lv->mask & LVIF_STATE) != 0 ? (int)lv->stateMask : 0);
        }
        return msg == LVM_INSERTITEMW ? index : 1;
    }
}
