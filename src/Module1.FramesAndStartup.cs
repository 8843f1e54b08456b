using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;


internal unsafe partial class Module1
{
    internal static void jnn(CTraceListFrame* frame, uint nChar, uint nRepCnt, uint nFlags)
    {
        ivk((CWnd*)frame, nChar, nRepCnt, nFlags);
    }


    internal static void jno(CTraceListFrame* frame)
    {
        jdn(*(int*)((nint)frame + 536));
    }


    internal static void jnp(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        jdo(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void jnq(CTraceListFrame* frame)
    {
        jdp(*(int*)((nint)frame + 536));
    }


    internal static void jnr(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        jdq(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void jns(CTraceListFrame* frame)
    {
        jdl(*(int*)((nint)frame + 536));
    }


    internal static void jnt(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        jdm(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void jnu(CTraceListFrame* frame)
    {
        jdj(*(int*)((nint)frame + 536));
    }


    internal static void jnv(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        jdk(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void jny(CTraceListFrame* frame)
    {
        jdr(*(int*)((nint)frame + 536));
    }


    internal static void jnz(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        jds(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void joa(CTraceListFrame* frame)
    {
        jdv(*(int*)((nint)frame + 536));
    }


    internal static void joc(CTraceListFrame* frame)
    {
        jdw(*(int*)((nint)frame + 536));
    }


    internal static void joe(CTraceListFrame* frame)
    {
        // -1 is passed on purpose here; its meaning lies in the callee.
        jdx(*(int*)((nint)frame + 536), -1);
    }


    internal static void jog(CTraceListFrame* frame)
    {
        // Paging through traces is only allowed when the check on the object at offset 540
        // succeeds.
        if (jjl(*(int*)((nint)frame + 540)) != 0)
        {
            jec(*(int*)((nint)frame + 536), 1);
        }
    }


    internal static void joh(CTraceListFrame* frame)
    {
        if (jjl(*(int*)((nint)frame + 540)) != 0)
        {
            jec(*(int*)((nint)frame + 536), -1);
        }
    }


    internal static void jom(CTraceListFrame* frame)
    {
        jei(*(int*)((nint)frame + 536));
    }


    internal static void jon(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        jej(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void joo(CTraceListFrame* frame)
    {
        jek(*(int*)((nint)frame + 536));
    }


    internal static void jop(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        jel(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void joq(CTraceListFrame* frame)
    {
        jem(*(int*)((nint)frame + 536));
    }


    internal static void jor(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        jen(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void jot(CTraceListFrame* frame)
    {
        jcu(*(int*)((nint)frame + 536), 0);
    }


    internal static void jou(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        jeo(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void jov(CTraceListFrame* frame)
    {
        jcu(*(int*)((nint)frame + 536), 1);
    }


    internal static void jow(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        jeo(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void joy(CTraceListFrame* frame)
    {
        jeq(*(int*)((nint)frame + 536));
    }


    internal static void joz(CTraceListFrame* frame)
    {
        jcw(*(int*)((nint)frame + 536), (LsaPart)1);
    }


    internal static void jpa(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        jcx(*(int*)((nint)frame + 536), (LsaPart)1, pCmdUI);
    }


    internal static void jpb(CTraceListFrame* frame)
    {
        jcw(*(int*)((nint)frame + 536), (LsaPart)4);
    }


    internal static void jpc(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        jcx(*(int*)((nint)frame + 536), (LsaPart)4, pCmdUI);
    }


    internal static void jpd(CTraceListFrame* frame)
    {
        jes(*(int*)((nint)frame + 536));
    }


    internal static void jpe(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        jeu(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void jpf(CTraceListFrame* frame)
    {
        jev(*(int*)((nint)frame + 536));
    }


    internal static void jpg(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        jew(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void jpj(CTraceListFrame* frame)
    {
        jey(*(int*)((nint)frame + 536));
    }


    internal static void jpk(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        jfa(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void jpl(CTraceListFrame* frame)
    {
        jez(*(int*)((nint)frame + 536));
    }


    internal static void jpm(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        jfa(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void jpn(CTraceListFrame* frame)
    {
        jcs(*(int*)((nint)frame + 536));
    }


    internal static void jpq(CTraceListFrame* frame)
    {
        jet(*(int*)((nint)frame + 536));
    }


    internal static void jqe(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        jcl(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void jqg(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        jcm(*(int*)((nint)frame + 536), pCmdUI);
    }


    internal static void jql(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        jqk(frame, pCmdUI);
    }


    internal static void jqm(CTraceListFrame* frame)
    {
        jqo(frame, 1);
    }


    internal static void jqp(CTraceListFrame* frame)
    {
        RunSWKBD();
    }


    internal static void jqr(CTrcListElement* element, CString* csName)
    {
        jyc((CString*)((nint)element + 4), csName);
    }


    internal static CRuntimeClass* jqz()
    {
        CRuntimeClass* result;
        result = ktd();
        return result;
    }


    internal static AFX_MSGMAP* jrc(CTraceListView* view)
    {
        AFX_MSGMAP* result;
        result = jrd();
        return result;
    }


    internal static void jrh(CTraceListView* view, CDC* pDC)
    {
        CTraceListDoc* doc;
        doc = (CTraceListDoc*)gai((CView*)view);
    }


    internal static void jrj(CTraceListView* view, CObList* pList)
    {
        CListCtrl* listCtrl = jje((CListView*)view);
        int selectedCount = (int)jst(listCtrl);
        int item = -1;
        // Each search starts after the previously found item, so the loop visits every selected
        // item once in list order.
        for (int i = 0; i < selectedCount; i++)
        {
            item = jss(listCtrl, item, 2);
            CTrcListElement* element = kta(listCtrl, item);
            jyk(pList, (CObject*)element);
        }
    }


    internal static void jrk(CTraceListView* view)
    {
        CListCtrl* listCtrl = jje((CListView*)view);
        int itemCount = jjd(listCtrl);
        for (int i = 0; i < itemCount; i++)
        {
            // Setting state 2 under mask 2 selects every item without touching other state bits.
            ksl(listCtrl, i, 2u, 2u);
        }
    }


    internal static int jrs(CTraceListView* view)
    {
        CListCtrl* listCtrl = jje((CListView*)view);
        return jjd(listCtrl) != 0 ? 1 : 0;
    }


    internal static int jru(CTraceListView* view)
    {
        CListCtrl* listCtrl = jje((CListView*)view);
        return (int)jst(listCtrl);
    }


    internal static int jrv(CTraceListView* view, CTrcListElement* pElement)
    {
        CListCtrl* listCtrl = jje((CListView*)view);
        int itemCount = jjd(listCtrl);
        for (int i = 0; i < itemCount; i++)
        {
            CTrcListElement* element = kta(listCtrl, i);
            if ((nint)element == (nint)pElement)
            {
                return i;
            }
        }
        return -1;
    }


    internal static CTrcListElement* jrw(CTraceListView* view, int nIndex)
    {
        CTrcListElement* result;
        CListCtrl* listCtrl = jje((CListView*)view);
        // Out-of-range indices, negative ones included, yield null instead of going to the
        // control.
        if (nIndex < 0 || nIndex >= jjd(listCtrl))
        {
            result = null;
        }
        else
        {
            result = kta(listCtrl, nIndex);
        }
        return result;
    }


    internal static int jrx(CTraceListView* view, tagCREATESTRUCTW* lpCreateStruct)
    {
        // The one-time setup runs only for the first view created; if it fails, creation is
        // aborted with -1.
        if (fqo == 0)
        {
            if (jrn(view) != 0)
            {
                fqo = 1;
            }
            else
            {
                return -1;
            }
        }
        return krt((CView*)view, lpCreateStruct) == -1 ? -1 : 0;
    }


    internal static void jrz(CTraceListView* view, tagNMHDR* pNMHDR, int* pResult)
    {
        *pResult = 0;
    }


    internal static int hdu(CListCtrl* listCtrl, tagLVITEMW* pItem)
    {
        return SendMessage(*(int*)((nint)listCtrl + 32), LVM_INSERTITEMW, 0u, pItem);
    }


    internal static int jsa(CListCtrl* listCtrl, int nCol, int cx)
    {
        // The width is masked to 16 bits because the message takes it in the low word.
        return SendMessage(*(int*)((nint)listCtrl + 32), LVM_SETCOLUMNWIDTH, (uint)nCol, (ushort)(cx & 65535));
    }


    internal static int jsb(CListCtrl* listCtrl, int nCol)
    {
        return SendMessage(*(int*)((nint)listCtrl + 32), LVM_GETCOLUMNWIDTH, (uint)nCol, 0);
    }


    internal static int jsc(CListCtrl* listCtrl, tagLVITEMW* pItem)
    {
        return SendMessage(*(int*)((nint)listCtrl + 32), LVM_SETITEMW, 0u, pItem);
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool jsd(CComCtlWrapper.ImageList_Add_Type* function)
    {
        // A zero function pointer means the entry point was not resolved.
        return *(int*)function == 0;
    }


    internal static int jsi(CImageList* imageList, CBitmap* pbmImage, CBitmap* pbmMask)
    {
        return AfxImageList_Add(*(int*)((nint)imageList + 4), (HBITMAP__*)fzg((CGdiObject*)pbmImage), (HBITMAP__*)fzg((CGdiObject*)pbmMask));
    }


    internal static int MessageBox(HWND__* hWnd, char* lpText, char* lpCaption, uint uType)
    {
        int result = default;
        result = MessageBoxW(hWnd, lpText, lpCaption, uType);
        return result;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool jsj(CComCtlWrapper.ImageList_ReplaceIcon_Type* function)
    {
        return *(int*)function == 0;
    }


    internal static HINSTANCE__* jsl(CDllIsolationWrapperBase* wrapper)
    {
        // The module handle is looked up lazily: an already loaded module is reused, and only a
        // module this code loads itself is flagged at offset 8.
        if (*(int*)((nint)wrapper + 4) == 0)
        {
            *(int*)((nint)wrapper + 4) = GetModuleHandleW(ktg((ATL.CSimpleStringT*)((nint)wrapper + 12)));
            if (*(int*)((nint)wrapper + 4) == 0)
            {
                *(int*)((nint)wrapper + 4) = LoadLibraryW(ktg((ATL.CSimpleStringT*)((nint)wrapper + 12)));
                // The flag records whether the module was loaded here.
                int loaded = *(int*)((nint)wrapper + 4) != 0 ? 1 : 0;
                *(sbyte*)((nint)wrapper + 8) = (sbyte)loaded;
            }
        }
        return (HINSTANCE__*)*(int*)((nint)wrapper + 4);
    }


    internal static int jsi(CImageList* imageList, HICON__* hIcon)
    {
        // -1 as the index appends the icon instead of replacing one.
        return AfxImageList_ReplaceIcon(*(int*)((nint)imageList + 4), -1, hIcon);
    }


    internal static HICON__* jsp(CWinApp* app, uint nIDResource)
    {
        return LoadIconW(AfxFindResourceHandle((ushort)nIDResource, 14), (ushort)nIDResource);
    }


    internal static _IMAGELIST* jsq(CImageList* imageList)
    {
        _IMAGELIST* result;
        // A null image list maps to a null handle, which clears the list's image list.
        if (imageList == null)
        {
            result = null;
        }
        else
        {
            result = (_IMAGELIST*)*(int*)((nint)imageList + 4);
        }
        return result;
    }


    internal static CImageList* jsr(CListCtrl* listCtrl, CImageList* pImageList, int nImageList)
    {
        return ksz(SendMessage(*(int*)((nint)listCtrl + 32), LVM_SETIMAGELIST, (uint)nImageList, jsq(pImageList)));
    }


    internal static int jss(CListCtrl* listCtrl, int nItem, int nFlags)
    {
        return SendMessage(*(int*)((nint)listCtrl + 32), LVM_GETNEXTITEM, (uint)nItem, (ushort)(nFlags & 65535));
    }


    internal static uint jst(CListCtrl* listCtrl)
    {
        return (uint)SendMessage(*(int*)((nint)listCtrl + 32), LVM_GETSELECTEDCOUNT, 0u, 0);
    }


    internal static int jsu(CListCtrl* listCtrl, int nItem)
    {
        return SendMessage(*(int*)((nint)listCtrl + 32), LVM_DELETEITEM, (uint)nItem, 0);
    }


    internal static void jsv(CListView* listView)
    {
        ktc((CCtrlView*)listView);
    }


    internal static CRuntimeClass* jsz()
    {
        CRuntimeClass* result;
        result = kir();
        return result;
    }


    internal static void jtf(CTraceView* view, CDataExchange* pDX)
    {
        fxn((CWnd*)view, pDX);
    }


    internal static AFX_MSGMAP* jtg(CTraceView* view)
    {
        AFX_MSGMAP* result;
        result = jth();
        return result;
    }


    internal static void jto(CTraceView* view, PageIndex pageNew)
    {
        CDialog* page;
        if ((int)pageNew == 0)
        {
            page = (CDialog*)*(int*)((nint)view + 192);
        }
        else if (pageNew == (PageIndex)1)
        {
            page = (CDialog*)*(int*)((nint)view + 196);
        }
        else
        {
            // Pages from index 2 on sit in an array of pointers starting at offset 200, 4 bytes
            // apart; page 3 is read at offset 204.
            page = (CDialog*)*(int*)((nint)view + 200 + ((int)pageNew - 2) * 4);
        }
        // Reselecting the current page does nothing, avoiding a hide/show flicker and a focus
        // reset.
        if ((nint)page != (nint)(uint)(*(int*)((nint)view + 304)))
        {
            // Hide the old page before showing the new one so two pages are never visible at once.
            kcc((CWnd*)*(int*)((nint)view + 304), 268435456u, 134217728u, 0u);
            jtr(view, page, pageNew);
            gln((CWnd*)*(int*)((nint)view + 304), 1);
        }
    }


    internal static void jtr(CTraceView* view, CDialog* pPage, PageIndex pageNew)
    {
        *(int*)((nint)view + 308) = (int)pageNew;
        *(int*)((nint)view + 304) = (int)pPage;
        // The new page is made visible before the tab is selected so the tab and page stay in
        // step.
        kcc((CWnd*)*(int*)((nint)view + 304), 134217728u, 268435456u, 0u);
        CTabCtrl* tabCtrl = (CTabCtrl*)jzb((CWnd*)view, 1071);
        hbz(tabCtrl, *(int*)((nint)view + 308));
        CWnd* focus = gvz();
        // If the tab control already has focus it keeps it, so Ctrl+Tab cycling from the tabs does
        // not jump into the page.
        if (focus == null || *(int*)((nint)focus + 32) != *(int*)((nint)tabCtrl + 32))
        {
            focus = gli((CWnd*)*(int*)((nint)view + 304), (CWnd*)0, 0);
            // Focus moves to the page's first control only when it exists and has the tab-stop
            // style (65536); otherwise the tab control gets focus.
            if (*(int*)((nint)focus + 32) != 0 && (kil(focus) & 65536u) != 0u)
            {
                kcd((CWnd*)*(int*)((nint)view + 304));
            }
            else
            {
                kcd((CWnd*)tabCtrl);
            }
        }
    }


    internal static void jts(CTraceView* view, int bAttach)
    {
        fyn((CAnalysisPage*)*(int*)((nint)view + 196), bAttach);
    }


    internal static int jtt(CTraceView* view, tagMSG* pMsg, CDialog* pPage)
    {
        // Only key-down messages (256) are considered; everything else goes to default processing.
        if (*(int*)((nint)pMsg + 4) != 256)
        {
            return 0;
        }
        int shiftDown = GetKeyState(16) < 0 ? 1 : 0;
        int controlDown = GetKeyState(17) < 0 ? 1 : 0;
        // Shift reverses the direction of Tab, both for page switching and for focus movement.
        int backward = shiftDown;
        int key = *(int*)((nint)pMsg + 8);
        // Ctrl+PageUp/PageDown switch pages like Ctrl+Tab, PageUp counting as backward; without
        // Ctrl these keys are left to normal handling.
        if (key == 33 || key == 34)
        {
            if (controlDown == 0)
            {
                return 0;
            }
            // Clearing the page means that if Ctrl is not held the in-page Tab handling below is
            // skipped.
            pPage = null;
            backward = key == 33 ? 1 : 0;
        }
        else if (key != 9)
        {
            return 0;
        }

        if (controlDown != 0)
        {
            // The last page index is the count at offset 284 plus the two fixed pages minus one;
            // with 3 extra pages, pages run 0..4.
            int lastPage = *(int*)((nint)view + 284) + 2 - 1;
            int currentPage = *(int*)((nint)view + 308);
            int nextPage;
            if (backward != 0)
            {
                // Page switching wraps around, so stepping back from page 0 goes to the last page
                // and stepping forward from the last page goes to 0.
                nextPage = currentPage == 0 ? lastPage : currentPage - 1;
            }
            else
            {
                nextPage = currentPage == lastPage ? 0 : currentPage + 1;
            }
            jto(view, (PageIndex)nextPage);
            return 1;
        }
        if (pPage == null)
        {
            return 0;
        }

        // Walk up from the focused window to the direct child of the page, so nested controls are
        // treated as their top-level child.
        CWnd* focus = gvz();
        while (true)
        {
            CWnd* parent = gxq(focus);
            if (*(int*)((nint)parent + 32) == *(int*)((nint)pPage + 32))
            {
                break;
            }
            focus = parent;
        }
        CWnd* target;
        if (backward != 0)
        {
            target = focus;
        }
        else
        {
            target = gli((CWnd*)pPage, focus, 0);
        }
        // The message is consumed only when focus would wrap past the first tab stop of the page;
        // inside the page the dialog navigates normally.
        if (*(int*)((nint)gli((CWnd*)pPage, (CWnd*)0, 0) + 32) != *(int*)((nint)target + 32))
        {
            return 0;
        }
        kik((CFormView*)view, pMsg);
        return 1;
    }


    internal static int jtu(CTraceView* view, tagMSG* pMsg)
    {
        int result;
        if (jtt(view, pMsg, null) != 0)
        {
            result = 1;
        }
        else
        {
            result = kik((CFormView*)view, pMsg);
        }
        return result;
    }


    internal static int jtv(CTraceView* view, uint wParam, int lParam)
    {
        uint pageResult;
        // With no active page the answer is 0 instead of sending to a null window.
        if (*(int*)((nint)view + 304) != 0)
        {
            pageResult = juh((CDialog*)*(int*)((nint)view + 304));
        }
        else
        {
            pageResult = 0u;
        }
        return (int)pageResult;
    }


    internal static void jtw(CTraceView* view)
    {
        fxz((CAnalysisPage*)*(int*)((nint)view + 196));
    }


    internal static void jtx(CTraceView* view)
    {
        fyc((CAnalysisPage*)*(int*)((nint)view + 196));
    }


    internal static void jty(CTraceView* view)
    {
        fyf((CAnalysisPage*)*(int*)((nint)view + 196));
    }


    internal static void jtz(CTraceView* view)
    {
        fye((CAnalysisPage*)*(int*)((nint)view + 196));
    }


    internal static void jue(CTraceView* view, uint nFlags, CPoint point)
    {
        guj((CWnd*)view, nFlags, point);
    }


    internal static uint juh(CDialog* dialog)
    {
        return (uint)SendMessage(*(int*)((nint)dialog + 32), DM_GETDEFID, 0u, 0);
    }


    internal static void jui(CExcpt* excpt, CTrcElementPtrList* pSelectedTraces)
    {
        *(int*)((nint)excpt + 232) = 0;
        // The buffer is only allocated when the flag at offset 228 is set; otherwise the pointer
        // stays zero and the release routine skips it.
        if (*(int*)((nint)excpt + 228) != 0)
        {
            uint traceCount = (uint)geu((CObList*)pSelectedTraces);
            uint size;
            // The element count is doubled for a buffer of 16-bit values; counts above 2147483647
            // would overflow, so the size saturates to uint.MaxValue and the allocation fails
            // rather than coming back too small.
            if (traceCount <= 2147483647u)
            {
                size = traceCount * 2u;
            }
            else
            {
                size = uint.MaxValue;
            }
            ushort* buffer = (ushort*)kbs(size);
            *(int*)((nint)excpt + 232) = (int)buffer;
        }
        *(int*)((nint)excpt + 236) = 0;
    }


    internal static void juj(CExcpt* excpt)
    {
        if (*(int*)((nint)excpt + 232) != 0)
        {
            // The pointer is cleared after freeing so a second release call is harmless.
            jxz(*(int*)((nint)excpt + 232));
            *(int*)((nint)excpt + 232) = 0;
        }
    }


    internal static int jun(CExcpt* excpt, int nSet, CString* csSetLabel)
    {
        int result;
        // Only sets 0 to 3 have labels, read from resource strings 1210 to 1213; other values
        // empty the label and return 0.
        if (nSet < 0 || nSet > 3)
        {
            kby((ATL.CSimpleStringT*)csSetLabel);
            result = 0;
        }
        else
        {
            jyd(csSetLabel, (uint)(nSet + 1210));
            result = 1;
        }
        return result;
    }


    internal static void jur(CZoomStatePtrList* list)
    {
        jus((CZoomStatePtrListBase*)list);
    }


    internal static void jus(CZoomStatePtrListBase* list)
    {
        kif((CPtrList*)list);
    }


    internal static void juu(CZoomStack* stack, double gX0, double gY0, double gX1, double gY1)
    {
        // Each entry is 32 bytes: the second corner at offset 0 and 8, the first corner at 16 and
        // 24.
        zoomstate* state = (zoomstate*)@new(32u);
        *(double*)((nint)state + 16) = gX0;
        *(double*)((nint)state + 24) = gY0;
        *(double*)((nint)state) = gX1;
        *(double*)((nint)state + 8) = gY1;
        // The stack holds at most the limit at offset 28; at that size the oldest entry is removed
        // and freed before the new one is added.
        if (hkd((CPtrList*)stack) == *(int*)((nint)stack + 28))
        {
            __POSITION* oldestPosition = jvg((CPtrList*)stack);
            zoomstate* oldest = *jvc((CZoomStatePtrListBase*)stack, oldestPosition);
            ktt((CPtrList*)stack, oldestPosition);
            delete((void*)oldest);
        }
        juz((CZoomStatePtrList*)stack, state);
    }


    internal static zoomstate* juv(CZoomStack* stack)
    {
        zoomstate* result;
        // An empty stack yields null instead of removing from an empty list.
        if (iib((CPtrList*)stack) != 0)
        {
            result = null;
        }
        else
        {
            result = jva((CZoomStatePtrListBase*)stack);
        }
        return result;
    }


    internal static void juw(CZoomStack* stack)
    {
        // Entries are owned by the stack, so clearing must free each one as it is removed.
        while (iib((CPtrList*)stack) == 0)
        {
            zoomstate* state = jva((CZoomStatePtrListBase*)stack);
            delete((void*)state);
        }
    }


    internal static __POSITION* juz(CZoomStatePtrList* list, zoomstate* newElement)
    {
        return kts((CPtrList*)list, (void*)newElement);
    }


    internal static zoomstate* jva(CZoomStatePtrListBase* list)
    {
        return (zoomstate*)kmr((CPtrList*)list);
    }


    internal static zoomstate** jvb(CZoomStatePtrListBase* list, __POSITION** rPosition)
    {
        return (zoomstate**)hwp((CPtrList*)list, rPosition);
    }


    internal static zoomstate** jvc(CZoomStatePtrListBase* list, __POSITION* position)
    {
        return (zoomstate**)hwo((CPtrList*)list, position);
    }


    internal static __POSITION* jvg(CPtrList* list)
    {
        return (__POSITION*)*(int*)((nint)list + 8);
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool jvh()
    {
        return __native_dllmain_reason != uint.MaxValue;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool jvi()
    {
        return __native_dllmain_reason == 1u;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool jvj()
    {
        return __native_dllmain_reason == 0u;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool jvk()
    {
        return __native_vcclrit_reason != uint.MaxValue;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool jvl()
    {
        // Returns true when no native reason is recorded, when one is recorded for the runtime
        // path, or when the native reason is neither 0 nor 1.
        if (__native_dllmain_reason == uint.MaxValue)
        {
            return true;
        }
        if (__native_vcclrit_reason != uint.MaxValue)
        {
            return true;
        }
        return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
    }


    internal static void jvm(Exception innerException, Exception nestedException)
    {
        throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }


    internal static void jvn(string errorMessage)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
    }


    internal static void jvn(string errorMessage, Exception innerException)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
    }


    internal static void jvo(EventHandler handler)
    {
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }


    [SecuritySafeCritical]
    internal static Guid jvp(_GUID* guid)
    {
        // The native GUID is read field by field: a 32-bit value, two 16-bit values, then eight
        // bytes in order.
        return new Guid((uint)(*(int*)guid), *(ushort*)((nint)guid + 4), *(ushort*)((nint)guid + 6), *(byte*)((nint)guid + 8), *(byte*)((nint)guid + 9), *(byte*)((nint)guid + 10), *(byte*)((nint)guid + 11), *(byte*)((nint)guid + 12), *(byte*)((nint)guid + 13), *(byte*)((nint)guid + 14), *(byte*)((nint)guid + 15));
    }


    [SecuritySafeCritical]
    internal static int jvs(void* cookie)
    {
        GC.KeepAlive((object)int.MaxValue);
        return 0;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    [SecuritySafeCritical]
    internal static bool jvv()
    {
        // Returns true when either startup path was entered and not yet finished.
        return (jvt() && !fvx) || (jvu() && !fvz && (int)__native_startup_state == 0);
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool jvw()
    {
        bool result = default;
        result = fvy;
        return result;
    }


    internal static void jvy()
    {
        fvp = 0;
    }


    internal static void jvz()
    {
        fvf = 0;
    }


    internal static void jwa()
    {
        fvk = false;
    }


    internal static void jwb()
    {
        fvs = (CrtImplementationDetails.Progress.State)0;
    }


    internal static void jwc()
    {
        fvn = (CrtImplementationDetails.Progress.State)0;
    }


    internal static void jwd()
    {
        fvv = (CrtImplementationDetails.Progress.State)0;
    }


    internal static void jwe()
    {
        fvi = (CrtImplementationDetails.Progress.State)0;
    }


    [SecurityCritical]
    internal static void jwg(CrtImplementationDetails.LanguageSupport* support)
    {
        jww((StringRoot*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        jvx();
    }


    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void jwk(CrtImplementationDetails.LanguageSupport* support)
    {
        jww((StringRoot*)support, "The C++ module failed to load during registration for the unload events.\n");
        EventHandler handler = new EventHandler(jwp);
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }


    [SecurityCritical]
    internal static void jwm()
    {
        _app_exit_callback();
    }


    [SecurityCritical]
    internal static int jwn(void* cookie)
    {
        _exit_callback();
        fvx = false;
        // The C runtime is shut down only when this module started it, and then marked as not
        // started so it is not shut down twice.
        if (fwi)
        {
            _cexit();
            __native_startup_state = (__enative_startup_state)0;
            fwi = false;
        }
        fvz = false;
        return 0;
    }


    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [PrePrepareMethod]
    internal static void jwp(object source, EventArgs arguments)
    {
        // The exchange on fvf makes this handler run its body at most once even if the unload
        // event fires repeatedly or concurrently, and only after fvp marks initialization as
        // begun.
        if (fvp != 0 && Interlocked.Exchange(ref fvf, 1) == 0)
        {
            // Only the caller that drops the shared count to zero runs the final teardown; earlier
            // callers run just the per-domain exit callback.
            bool lastUser = Interlocked.Decrement(ref fwa) == 0;
            _app_exit_callback();
            if (lastUser)
            {
                jwo();
            }
        }
    }


    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void jwq(CrtImplementationDetails.LanguageSupport* support, Exception innerException)
    {
        // Any exception raised during rollback is wrapped together with the original failure so
        // the first cause is not lost.
        try
        {
            bool lastUser = Interlocked.Decrement(ref fwa) == 0;
            jwm();
            if (lastUser)
            {
                jwo();
            }
        }
        catch (Exception nestedException)
        {
            jvm(innerException, nestedException);
        }
        catch
        {
            jvm(innerException, null);
        }
    }


    [SecurityCritical]
    internal static CrtImplementationDetails.LanguageSupport* jwr(CrtImplementationDetails.LanguageSupport* support)
    {
        jwu((StringRoot*)support);
        return support;
    }


    [SecurityCritical]
    internal static void jws(CrtImplementationDetails.LanguageSupport* support)
    {
        jwv((StringRoot*)support);
    }


    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void jwt(CrtImplementationDetails.LanguageSupport* support)
    {
        bool counted = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            jww((StringRoot*)support, "The C++ module failed to load.\n");
            // The increment sits in an empty try's finally so a thread abort cannot land between
            // the increment and setting the flag, which keeps the count and the flag in step.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref fwa);
                counted = true;
            }
            jwl(support);
        }
        catch (Exception exception)
        {
            // Roll back only when the increment happened, otherwise the shared count would be
            // decremented once too often.
            if (counted)
            {
                jwq(support, exception);
            }
            // Every failure during load, managed or not, is rethrown as a module-load exception
            // carrying the message set on the support object.
            throw new CrtImplementationDetails.ModuleLoadException(jwx((StringRoot*)support), exception);
        }
        catch
        {
            if (counted)
            {
                jwq(support, null);
            }
            throw new CrtImplementationDetails.ModuleLoadException(jwx((StringRoot*)support), (Exception)null);
        }
    }


    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static StringRoot* jwu(StringRoot* handle)
    {
        // The handle wraps null; it reserves a slot that is filled in later.
        IntPtr gcHandle = (IntPtr)GCHandle.Alloc((object)null);
        *(nint*)handle = (nint)gcHandle.ToPointer();
        return handle;
    }
}
