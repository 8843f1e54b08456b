using System.Runtime.InteropServices;

/// <summary>
/// The advanced page of the bidirectional auto dialog: checks, radios and the two floats at 184 and
/// 188 that DoDataExchange exchanges.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 196)]
public unsafe struct CAuto1BiAdvancedPage
{
}
