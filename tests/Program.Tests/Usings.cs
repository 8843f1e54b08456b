global using static Win32Constants;
global using CString = ATL.CStringT;
