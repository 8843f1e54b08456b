/// <summary>
/// Creates a bitmap matching a device context and attaches its handle.
/// </summary>
public class CBitmap : CGdiObject
{
    public int CreateCompatibleBitmap(CDC pDC, int nWidth, int nHeight)
    {
        return Attach(Module1.CreateCompatibleBitmap(pDC.m_hDC, nWidth, nHeight));
    }
}
