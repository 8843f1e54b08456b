// Stand-in for MFC's collections: CObList (an image: head +4, tail +8, count +12; native nodes: next
// +0, previous +4, element +8), CPtrList (the same list, nodes: previous +0, next +4, element +8),
// CObArray and CStringList.
using System.Runtime.InteropServices;

public unsafe class CObList : CObject
{
    [StructLayout(LayoutKind.Explicit, Size = 12)]
    public struct CNode
    {
        [FieldOffset(0)]
        public int pNext;

        [FieldOffset(4)]
        public int pPrev;

        [FieldOffset(8)]
        public int data;
    }

    protected override int ImageSize
    {
        get { return 28; }
    }

    public int m_nCount
    {
        get { return ImageInt(12); }
    }

    /// <summary>Adds the element's image at the tail, as Module1's CObList routine does.</summary>
    public POSITION AddTail(CObject newElement)
    {
        return new POSITION { m_pNode = (int)Module1.AddTail((CObList*)m_pThis, (CObject*)newElement.m_pThis) };
    }

    /// <summary>Takes the head element off the list; an empty list throws.</summary>
    public CObject RemoveHead()
    {
        CNode* head = (CNode*)ImageInt(4);
        if (head == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        CObject element = FromImage(head->data);
        Unlink(head);
        return element;
    }

    private void Unlink(CNode* node)
    {
        if (node->pPrev != 0)
        {
            ((CNode*)node->pPrev)->pNext = node->pNext;
        }
        else
        {
            SetImageInt(4, node->pNext);
        }
        if (node->pNext != 0)
        {
            ((CNode*)node->pNext)->pPrev = node->pPrev;
        }
        else
        {
            SetImageInt(8, node->pPrev);
        }
        SetImageInt(12, ImageInt(12) - 1);
        Module1.delete(node);
    }

    public void RemoveAll()
    {
        Module1.RemoveAll((CObList*)m_pThis);
    }
}

/// <summary>A CPtrList embedded in an image: head at +4, tail at +8, count at +12.</summary>
[StructLayout(LayoutKind.Explicit, Size = 28)]
public struct CPtrList
{
    [StructLayout(LayoutKind.Explicit, Size = 12)]
    public struct CNode
    {
        [FieldOffset(4)]
        public int pNext;
    }

    [FieldOffset(4)]
    public int m_pNodeHead;
}

public class CObArray : CObject
{
    public CObject[] m_pData = new CObject[0];
    public int m_nSize;
}

public partial class CStringList : CObject
{
    public class CNode : POSITION
    {
        public CNode pNext;
        public string data;
    }

    public CNode m_pNodeHead;
}
