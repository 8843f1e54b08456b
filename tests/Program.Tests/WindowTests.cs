using System.IO;
using Xunit;

public class WindowTests
{
    [Fact]
    public void J01_OpenWindow_OpensMaximizedWithHeaderAndThumbnailShown()
    {
        CTraceListFrame frame = Program.OpenWindow(new[] { "a.trc", "b.trc" });

        Assert.NotEqual(0u, Win32.Get(frame.m_hWnd).Style & WS_MAXIMIZE);
        Assert.Equal(1, frame.m_pView.IsHeaderVisible());
        Assert.Equal(1, frame.m_pView.IsThumbVisible());
        Assert.Equal(1, frame.m_pDoc.HasTrace);
        var output = new StringWriter();
        Program.PrintState(frame, output);
        Assert.Contains("header=1 thumb=1", output.ToString());
    }
}
