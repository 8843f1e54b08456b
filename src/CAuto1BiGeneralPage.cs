using System.Runtime.InteropServices;

/// <summary>
/// The general page of the bidirectional auto dialog: the flag at 168 that hides control 1354 and
/// skips its file name checks, and the values 172…272 that DoDataExchange exchanges.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 276)]
public unsafe struct CAuto1BiGeneralPage
{
}
