/// <summary>
/// Index of a CTraceView page: 0 and 1 are the fixed pages, 2 on the extra pages; no value is named by the code.
/// </summary>
public enum PageIndex
{
}
