// Stand-in for the host programs that the program launches (the on-screen keyboard of RunSWKBD):
// nothing is started; each launch is counted so the host can see it.
internal unsafe partial class Module1
{
    /// <summary>How many times the on-screen keyboard was launched.</summary>
    internal static int SwkbdLaunchCount;

    /// <summary>Launches the on-screen keyboard program.</summary>
    internal static void RunSWKBD()
    {
        SwkbdLaunchCount++;
    }
}
