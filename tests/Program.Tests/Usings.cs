global using static Win32Constants;
