/// <summary>A queue of trace list elements: added at the tail, taken from the head.</summary>
public class CTrcElementQueue : CTrcElementList
{
}
