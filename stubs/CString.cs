// Stand-in for MFC/ATL's CString (CStringT, CSimpleStringT): one 4-byte slot holding the address of
// NUL-terminated UTF-16 text in the arena, as the 32-bit routines read it.
global using CString = ATL.CStringT;
global using CStringT = ATL.CStringT;

namespace ATL
{
    public unsafe struct CStringT
    {
        public int m_pszData;

        /// <summary>The text of a CString slot; an empty slot reads as "".</summary>
        public static string Get(CStringT* s)
        {
            return s->m_pszData == 0 ? "" : new string((char*)s->m_pszData);
        }

        /// <summary>Copies the text into a new arena block and points the slot at it.</summary>
        public static void Set(CStringT* s, string value)
        {
            value = value ?? "";
            char* text = (char*)Module1.@new((uint)(value.Length + 1) * 2);
            for (int i = 0; i < value.Length; i++)
            {
                text[i] = value[i];
            }
            s->m_pszData = (int)(nint)text;
        }
    }

    /// <summary>The same slot as seen through CSimpleStringT.</summary>
    public unsafe struct CSimpleStringT
    {
        public int m_pszData;
    }
}
