public partial struct CPrintWhatDlg
{
    public void SetTopMarginOffset(int nTopMarginOffset)
    {
        // Offsets arrive in hundredths and are stored as doubles: 250 becomes 2.5.
        m_dTopMarginOffset = nTopMarginOffset / 100.0;
    }

    public void SetLeftMarginOffset(int nLeftMarginOffset)
    {
        m_dLeftMarginOffset = nLeftMarginOffset / 100.0;
    }

    public int GetTopMarginOffset()
    {
        // Adding .005 before truncating rounds to the nearest hundredth, so 2.4999 returns 250,
        // not 249.
        return (int)((m_dTopMarginOffset + .005) * 100.0);
    }

    public int GetLeftMarginOffset()
    {
        return (int)((m_dLeftMarginOffset + .005) * 100.0);
    }
}
