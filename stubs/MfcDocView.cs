// Stand-in for MFC's document/view classes (CView, CScrollView, CCtrlView, CListView, CFormView,
// CDocument), CArchive over a stream, CPrintInfo and CFileDialog.
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

public class CView : CWnd
{
    protected override int ImageSize
    {
        get { return 120; }
    }

    /// <summary>The document, held in the image slot at +116.</summary>
    public CDocument m_pDocument
    {
        get { return (CDocument)FromImage(ImageInt(116)); }
        set { SetImageInt(116, value == null ? 0 : (int)value.m_pThis); }
    }

    public virtual void OnInitialUpdate()
    {
        OnUpdate(null, 0, null);
    }

    /// <summary>The document changed: the view is redrawn.</summary>
    public virtual void OnUpdate(CView pSender, int lHint, CObject pHint)
    {
        Invalidate(1);
    }

    /// <summary>An activated view takes the focus.</summary>
    public virtual void OnActivateView(int bActivate, CView pActivateView, CView pDeactiveView)
    {
        if (bActivate != 0)
        {
            SetFocus();
        }
    }

    /// <summary>No preview window is made.</summary>
    public void OnFilePrintPreview()
    {
    }
}

public class CScrollView : CView
{
    protected static new AFX_MSGMAP _GetBaseMessageMap()
    {
        return AFX_MSGMAP.Of(typeof(CScrollView));
    }

    public static CRuntimeClass GetThisClass()
    {
        return CRuntimeClass.Of(typeof(CScrollView));
    }
}

public class CFormView : CScrollView
{
}

public class CCtrlView : CView
{
}

public class CListView : CCtrlView
{
}

public unsafe class CDocument : CCmdTarget
{
    private readonly List<CView> m_viewList = new List<CView>();

    /// <summary>Image: title (CString) at +32, path (CString) at +36, modified flag at +72.</summary>
    protected override int ImageSize
    {
        get { return 76; }
    }

    protected static AFX_MSGMAP _GetBaseMessageMap()
    {
        return AFX_MSGMAP.Of(typeof(CDocument));
    }

    public static CRuntimeClass GetThisClass()
    {
        return CRuntimeClass.Of(typeof(CDocument));
    }

    public virtual void SetTitle(string lpszTitle)
    {
        CString.Set((CString*)(m_pThis + 32), lpszTitle);
    }

    public string GetPathName()
    {
        return CString.Get((CString*)(m_pThis + 36));
    }

    /// <summary>Keeps the full path; the title becomes the file's name.</summary>
    public virtual void SetPathName(string lpszPathName, int bAddToMRU = 1)
    {
        string fullPath = Path.GetFullPath(lpszPathName);
        CString.Set((CString*)(m_pThis + 36), fullPath);
        SetTitle(Path.GetFileName(fullPath));
    }

    public int IsModified()
    {
        return ImageInt(72);
    }

    public virtual void SetModifiedFlag(int bModified = 1)
    {
        SetImageInt(72, bModified != 0 ? 1 : 0);
    }

    public void AddView(CView pView)
    {
        m_viewList.Add(pView);
        pView.m_pDocument = this;
    }

    public void RemoveView(CView pView)
    {
        if (pView != null && m_viewList.Remove(pView))
        {
            pView.m_pDocument = null;
        }
    }

    /// <summary>Every view but the sender is told of the change.</summary>
    public void UpdateAllViews(CView pSender, int lHint = 0, CObject pHint = null)
    {
        foreach (CView view in m_viewList.ToArray())
        {
            if (view != pSender)
            {
                view.OnUpdate(pSender, lHint, pHint);
            }
        }
    }

    public virtual void DeleteContents()
    {
    }

    public virtual int OnNewDocument()
    {
        DeleteContents();
        CString.Set((CString*)(m_pThis + 36), "");
        SetModifiedFlag(0);
        return 1;
    }

    /// <summary>Reads the document from the file through Serialize; 0 if it cannot be read.</summary>
    public virtual int OnOpenDocument(string lpszPathName)
    {
        FileStream file;
        try
        {
            file = new FileStream(lpszPathName, FileMode.Open, FileAccess.Read, FileShare.Read);
        }
        catch (System.Exception e) when (e is IOException || e is System.UnauthorizedAccessException || e is System.ArgumentException || e is System.NotSupportedException)
        {
            return 0;
        }
        using (file)
        {
            DeleteContents();
            SetModifiedFlag(1);
            try
            {
                var loadArchive = new CArchive(file, CArchive.load);
                Serialize(loadArchive);
                loadArchive.Close();
            }
            catch (System.Exception e) when (e is CException || e is IOException)
            {
                DeleteContents();
                return 0;
            }
        }
        SetModifiedFlag(0);
        return 1;
    }

    /// <summary>Writes the document to the file through Serialize; 0 if it cannot be written.</summary>
    public virtual int OnSaveDocument(string lpszPathName)
    {
        try
        {
            using (var file = new FileStream(lpszPathName, FileMode.Create, FileAccess.Write))
            {
                var saveArchive = new CArchive(file, CArchive.store);
                Serialize(saveArchive);
                saveArchive.Close();
            }
        }
        catch (System.Exception e) when (e is CException || e is IOException || e is System.UnauthorizedAccessException)
        {
            return 0;
        }
        SetModifiedFlag(0);
        return 1;
    }

    /// <summary>
    /// Saves to the document's path. Without a path, or with a read-only file, MFC asks for a new
    /// name in a file dialog; the stand-in shows none, so that save is cancelled (0).
    /// </summary>
    public int DoFileSave()
    {
        string path = GetPathName();
        if (path.Length == 0 || (File.Exists(path) && (File.GetAttributes(path) & FileAttributes.ReadOnly) != 0))
        {
            return 0;
        }
        return OnSaveDocument(path);
    }
}

/// <summary>Reads (load) or writes (store) an archive over a stream; the mode sits in the image at +0.</summary>
public partial class CArchive : CObject
{
    public const uint store = 0;
    public const uint load = 1;

    private readonly Stream m_stream;

    public uint m_nMode
    {
        get { return (uint)ImageInt(0); }
        set { SetImageInt(0, (int)value); }
    }

    public CArchive(Stream stream, uint nMode)
    {
        m_stream = stream;
        m_nMode = nMode;
    }

    public int IsLoading()
    {
        return (m_nMode & load) != 0 ? 1 : 0;
    }

    public int IsStoring()
    {
        return (m_nMode & load) == 0 ? 1 : 0;
    }

    public CArchive Read(ref byte by)
    {
        if (IsStoring() != 0)
        {
            throw new CArchiveException(CArchiveException.writeOnly);
        }
        int value = m_stream.ReadByte();
        if (value < 0)
        {
            throw new CArchiveException(CArchiveException.endOfFile);
        }
        by = (byte)value;
        return this;
    }

    public CArchive Write(byte by)
    {
        if (IsLoading() != 0)
        {
            throw new CArchiveException(CArchiveException.readOnly);
        }
        m_stream.WriteByte(by);
        return this;
    }

    /// <summary>A 32-bit value, least significant byte first.</summary>
    public CArchive ReadLong(ref int l)
    {
        int value = 0;
        for (int i = 0; i < 4; i++)
        {
            byte b = 0;
            Read(ref b);
            value |= b << (8 * i);
        }
        l = value;
        return this;
    }

    public CArchive WriteLong(int l)
    {
        for (int i = 0; i < 4; i++)
        {
            Write((byte)(l >> (8 * i)));
        }
        return this;
    }

    public void Flush()
    {
        if (IsStoring() != 0)
        {
            m_stream.Flush();
        }
    }

    public void Close()
    {
        Flush();
    }
}

[StructLayout(LayoutKind.Explicit, Size = 64)]
public struct CPrintInfo
{
    [FieldOffset(16)]
    public int m_bContinuePrinting;

    [FieldOffset(20)]
    public uint m_nCurPage;
}

public class CFileDialog : CDialog
{
    /// <summary>The part of OPENFILENAME that the program reads.</summary>
    public struct OPENFILENAME
    {
        public nint lpstrFile;
    }

    public OPENFILENAME m_ofn;

    public ref OPENFILENAME GetOFN()
    {
        return ref m_ofn;
    }
}
