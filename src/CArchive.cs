public partial class CArchive
{
    public CArchive Read(ref sbyte ch)
    {
        // Reinterprets the bits both ways around the byte read, so a stored 0xFF comes back as -1.
        byte value = unchecked((byte)ch);
        CArchive result = Read(ref value);
        ch = unchecked((sbyte)value);

        return result;
    }

    public CArchive Read(ref int i)
    {
        // An int travels as a long field.
        return ReadLong(ref i);
    }

    public CArchive Write(sbyte ch)
    {
        return Write(unchecked((byte)ch));
    }

    public CArchive Write(int i)
    {
        return WriteLong(i);
    }
}
