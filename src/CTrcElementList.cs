/// <summary>
/// A CObList of trace list elements. Index access walks the list image as Module1's CObList
/// routines do: head node at +4, count at +12, a node's next link at +0 and its element at +8.
/// </summary>
public unsafe class CTrcElementList : CObList
{
    public int Count
    {
        get { return ImageInt(12); }
    }

    /// <summary>The element at a zero-based index, or null outside the list.</summary>
    public CTrcListElement this[int nIndex]
    {
        get
        {
            if (nIndex < 0 || nIndex >= Count)
            {
                return null;
            }
            int node = ImageInt(4);
            for (int i = 0; i < nIndex && node != 0; i++)
            {
                node = *(int*)node;
            }
            return node == 0 ? null : (CTrcListElement)FromImage(*(int*)(node + 8));
        }
    }
}
