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
