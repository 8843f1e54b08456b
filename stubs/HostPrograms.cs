// Stand-in for the host programs that the program launches (the on-screen keyboard of RunSWKBD):
// nothing is started.
internal unsafe partial class Module1
{
    /// <summary>Launches the on-screen keyboard program.</summary>
    internal static void RunSWKBD()
    {
    }
}
