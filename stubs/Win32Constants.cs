// Stand-in for the Win32 headers' constants (winuser.h, commctrl.h, wingdi.h) that the program and
// the Win32 stand-in name: one static class, brought into every file by the global using below.
global using static Win32Constants;

public static class Win32Constants
{
    // Styles, show commands, scroll bars, resource types, message box answers.
    public const int WS_TABSTOP = 0x00010000;
    public const int WS_GROUP = 0x00020000;
    public const int WS_MAXIMIZE = 0x01000000;
    public const int WS_DISABLED = 0x08000000;
    public const int WS_VISIBLE = 0x10000000;
    public const int WS_CHILD = 0x40000000;
    public const int WS_EX_CLIENTEDGE = 0x00000200;
    public const int CS_VREDRAW = 0x0001;
    public const int CS_HREDRAW = 0x0002;
    public const int CS_DBLCLKS = 0x0008;
    public const int SW_HIDE = 0;
    public const int SW_SHOWNORMAL = 1;
    public const int SW_SHOWMAXIMIZED = 3;
    public const int SW_SHOW = 5;
    public const int SW_RESTORE = 9;
    public const int SB_CTL = 2;
    public const int SIF_RANGE = 0x01;
    public const int SIF_POS = 0x04;
    public const int SIF_TRACKPOS = 0x10;
    public const int RT_GROUP_CURSOR = 12;
    public const int IDOK = 1;

    // Messages.
    public const int WM_QUIT = 0x0012;
    public const int WM_SETFONT = 0x0030;
    public const int WM_GETFONT = 0x0031;
    public const int WM_MDIACTIVATE = 0x0222;
    public const int BM_GETCHECK = 0x00F0;
    public const int BM_SETCHECK = 0x00F1;
    public const int CB_ADDSTRING = 0x0143;
    public const int CB_GETCOUNT = 0x0146;
    public const int CB_GETCURSEL = 0x0147;
    public const int CB_RESETCONTENT = 0x014B;
    public const int CB_SELECTSTRING = 0x014D;
    public const int CB_SETCURSEL = 0x014E;
    public const int CB_GETITEMDATA = 0x0150;
    public const int CB_SETITEMDATA = 0x0151;
    public const int LB_ADDSTRING = 0x0180;
    public const int LB_RESETCONTENT = 0x0184;
    public const int LB_SETCURSEL = 0x0186;
    public const int LB_GETCURSEL = 0x0188;
    public const int LB_GETCOUNT = 0x018B;
    public const int LB_GETITEMDATA = 0x0199;
    public const int LB_SETITEMDATA = 0x019A;
    public const int LB_SETITEMHEIGHT = 0x01A0;
    public const int LB_GETITEMHEIGHT = 0x01A1;
    public const int DM_GETDEFID = 0x0400;
    public const int DC_HASDEFID = 0x534B;
    public const int TBM_SETPOS = 0x0405;
    public const int UDM_SETPOS = 0x0467;
    public const int UDM_GETPOS = 0x0468;
    public const int BFFM_SETSELECTIONW = 0x0467;
    public const int LVM_SETIMAGELIST = 0x1003;
    public const int LVM_GETITEMCOUNT = 0x1004;
    public const int LVM_DELETEITEM = 0x1008;
    public const int LVM_GETNEXTITEM = 0x100C;
    public const int LVM_GETCOLUMNWIDTH = 0x101D;
    public const int LVM_SETCOLUMNWIDTH = 0x101E;
    public const int LVM_SETITEMSTATE = 0x102B;
    public const int LVM_GETSELECTEDCOUNT = 0x1032;
    public const int LVM_GETITEMW = 0x104B;
    public const int LVM_SETITEMW = 0x104C;
    public const int LVM_INSERTITEMW = 0x104D;
    public const int TCM_SETCURSEL = 0x130C;

    // List view item fields and states.
    public const int LVIF_TEXT = 0x01;
    public const int LVIF_IMAGE = 0x02;
    public const int LVIF_PARAM = 0x04;
    public const int LVIF_STATE = 0x08;
    public const int LVIS_SELECTED = 0x02;

    // Window classes the stand-in answers by class.
    public const string WC_TRACKBAR = "msctls_trackbar32";
}
