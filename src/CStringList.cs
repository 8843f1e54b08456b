public partial class CStringList
{
    public POSITION? GetHeadPosition()
    {
        return m_pNodeHead;
    }

    public string GetNext(ref POSITION? rPosition) // return *Position++
    {
        // Returns this node's string and moves rPosition to the next node, which is null after the
        // tail; a null position throws.
        CNode pNode = (CNode)rPosition;
        if (pNode == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        rPosition = pNode.pNext;

        return pNode.data;
    }
}
