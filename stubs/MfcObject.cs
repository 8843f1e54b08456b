// Stand-in for MFC's CObject: every object keeps a native image (m_pThis) in the arena, laid out as
// the pointer routines of Module1 read it, and an image address leads back to its object.
using System.Collections.Generic;

public partial class CObject
{
    private static readonly Dictionary<nint, CObject> s_objectsByImage = new Dictionary<nint, CObject>();

    /// <summary>The object's native image, allocated with ImageSize bytes.</summary>
    public readonly nint m_pThis;

    public unsafe CObject()
    {
        m_pThis = (nint)Module1.@new((uint)ImageSize);
        s_objectsByImage[m_pThis] = this;
    }

    /// <summary>Bytes of the native image: the highest offset that a routine reads, and its slot.</summary>
    protected virtual int ImageSize
    {
        get { return 8; }
    }

    /// <summary>The object whose image starts at the address, or null.</summary>
    public static CObject FromImage(nint image)
    {
        CObject obj;
        s_objectsByImage.TryGetValue(image, out obj);
        return obj;
    }

    protected unsafe int ImageInt(int offset)
    {
        return *(int*)(m_pThis + offset);
    }

    protected unsafe void SetImageInt(int offset, int value)
    {
        *(int*)(m_pThis + offset) = value;
    }

    protected unsafe double ImageDouble(int offset)
    {
        return *(double*)(m_pThis + offset);
    }

    protected unsafe void SetImageDouble(int offset, double value)
    {
        *(double*)(m_pThis + offset) = value;
    }
}

public partial class CObject
{
    public virtual void Serialize(CArchive ar)
    {
    }
}

/// <summary>A class's runtime class: its name and its base's runtime class, one object per class.</summary>
public sealed class CRuntimeClass
{
    private static readonly Dictionary<string, CRuntimeClass> s_classes = new Dictionary<string, CRuntimeClass>();

    public string m_lpszClassName;
    public CRuntimeClass m_pBaseClass;

    public static CRuntimeClass Of(System.Type type)
    {
        CRuntimeClass result;
        if (!s_classes.TryGetValue(type.Name, out result))
        {
            result = new CRuntimeClass { m_lpszClassName = type.Name };
            s_classes[type.Name] = result;
            result.m_pBaseClass = type == typeof(CObject) || type.BaseType == null ? null : Of(type.BaseType);
        }
        return result;
    }
}

/// <summary>A class's message map: one object per class, chained to its base class's map.</summary>
public sealed class AFX_MSGMAP
{
    private static readonly Dictionary<string, AFX_MSGMAP> s_maps = new Dictionary<string, AFX_MSGMAP>();

    public string m_lpszClassName;
    public AFX_MSGMAP pBaseMap;

    public static AFX_MSGMAP Of(System.Type type)
    {
        AFX_MSGMAP result;
        if (!s_maps.TryGetValue(type.Name, out result))
        {
            result = new AFX_MSGMAP { m_lpszClassName = type.Name };
            s_maps[type.Name] = result;
            result.pBaseMap = type == typeof(CCmdTarget) || type.BaseType == null ? null : Of(type.BaseType);
        }
        return result;
    }
}

public class CCmdTarget : CObject
{
    /// <summary>The map of the object's own class.</summary>
    public virtual AFX_MSGMAP GetMessageMap()
    {
        return AFX_MSGMAP.Of(GetType());
    }
}

/// <summary>
/// The update state of one command as its OnUpdate handler leaves it: enabled (1 unless the handler
/// disables it), check state and radio state.
/// </summary>
public class CCmdUI : CObject
{
    public int m_bEnabled = 1;
    public int m_nCheck;
    public int m_bRadio;

    public virtual void Enable(int bOn = 1)
    {
        m_bEnabled = bOn != 0 ? 1 : 0;
    }

    public virtual void SetCheck(int nCheck = 1)
    {
        m_nCheck = nCheck;
    }

    /// <summary>A radio mark is shown as a check where no menu item takes it.</summary>
    public virtual void SetRadio(int bOn = 1)
    {
        m_bRadio = bOn != 0 ? 1 : 0;
        SetCheck(bOn != 0 ? 1 : 0);
    }
}

/// <summary>A list position as the managed lists hand it out; a CObList's holds its node's address.</summary>
public class POSITION
{
    public int m_pNode;
}

/// <summary>A list position as the pointer routines hold it: the address of a node.</summary>
public struct __POSITION
{
    public int unused;
}

public class CException : System.Exception
{
    public CException(string message) : base(message)
    {
    }
}

/// <summary>Thrown by CDataExchange.Fail: the user has been told, the exchange stops.</summary>
public class CUserException : CException
{
    public CUserException() : base("The data exchange failed.")
    {
    }
}

public class CNotSupportedException : CException
{
    public CNotSupportedException(string message) : base(message)
    {
    }
}

public class CInvalidArgException : CException
{
    public CInvalidArgException() : base("Invalid argument.")
    {
    }
}

public class CArchiveException : CException
{
    public const int readOnly = 2;
    public const int endOfFile = 3;
    public const int writeOnly = 4;

    public readonly int m_cause;

    public CArchiveException(int cause) : base("Archive exception " + cause + ".")
    {
        m_cause = cause;
    }
}
