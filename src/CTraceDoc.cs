using System.Runtime.InteropServices;

/// <summary>
/// The trace document's native image as the pointer routines read it: CDocument's path slot at
/// +36, the trace (CT6) at +216, display flags at +2236, display option at +2520, the ints at
/// +2768, +2836 and +2840 that gfx reads, default and current save format at +2896 and +2900,
/// the stored range at +2912.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 2920)]
public unsafe struct CTraceDoc
{
    [FieldOffset(216)]
    public CT6 m_trace;

    /// <summary>A zero-filled document image in the arena, as a document slot holds it.</summary>
    public static CTraceDoc* Create()
    {
        return (CTraceDoc*)Module1.@new((uint)sizeof(CTraceDoc));
    }

    /// <summary>
    /// Opens the trace file as the program opens a document: a new document reads it (the trace
    /// engine's Serialize) and takes its path; null if the file cannot be read.
    /// </summary>
    public static CTraceDoc* Open(string path)
    {
        CTraceDoc* doc = Create();
        if (TraceEngine.Read(path, &doc->m_trace) == 0)
        {
            Module1.delete(doc);
            return null;
        }
        fixed (char* p = path)
        {
            Module1.SetPathName(doc, p, 0);
        }
        return doc;
    }
}
