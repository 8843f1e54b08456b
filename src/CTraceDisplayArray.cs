/// <summary>The trace displays of a view, read through Module1.GetTraceDisplay.</summary>
public class CTraceDisplayArray : CObArray
{
}
