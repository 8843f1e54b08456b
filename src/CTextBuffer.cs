/// <summary>
/// The text buffer that reports are written into. It keeps the state its callers set: the line
/// count (one per NewLine), the column count and the depth of open groups.
/// </summary>
public class CTextBuffer
{
    public int m_nLineCount;
    public int m_nColumnCount = 1;
    public int m_nGroupDepth;

    public void SetColumnCount(int nColumns)
    {
        m_nColumnCount = nColumns;
    }

    public void BeginGroup(int nParam)
    {
        m_nGroupDepth++;
    }

    public void EndGroup(int nParam)
    {
        if (m_nGroupDepth > 0)
        {
            m_nGroupDepth--;
        }
    }

    public void NewLine(int nParam1, int nParam2)
    {
        m_nLineCount++;
    }
}
