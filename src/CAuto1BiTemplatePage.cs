using System.Runtime.InteropServices;

/// <summary>
/// The template page of the bidirectional auto dialog: the values 168…184 that DoDataExchange exchanges.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 188)]
public unsafe struct CAuto1BiTemplatePage
{
}
