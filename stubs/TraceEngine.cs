// Stand-in for the trace engine (CT6's source: the trace file format and event analysis). A trace
// file here is plain text that a person can write: `<name> <value>` lines for the settings that the
// routines read, and one line per event, `Event <start km> <end km> <loss dB> <reflectance dB> <code>`
// (the code is one character: S a splice, > an end ...; an event entered in the edit-event dialog
// has none and leaves it out). No analysis is done.
using System;
using System.Globalization;
using System.IO;

internal static unsafe class TraceEngine
{
    /// <summary>The settings of the file: name, offset in CT6, and whether the slot is an int.</summary>
    private static readonly (string, int, bool)[] Settings =
    {
        ("Range", 8, false), ("PulseWidth", 16, true), ("Wavelength", 20, true), ("AveragingTime", 24, false),
        ("HasEndDistance", 32, true), ("LaserCode", 36, true), ("EndDistance", 40, false), ("Backscatter", 48, false),
        ("RefractiveIndex", 56, false), ("MaximumDistance", 64, false), ("MaximumLoss", 72, false), ("Length", 80, false),
        ("LossAtDistance", 88, false), ("ResultKbi", 424, false), ("ResultKbh", 432, false), ("ResultKbg", 440, false),
        ("ResultKbe", 456, false), ("ResultKbeFirst", 464, false), ("ResultKbeSecond", 472, false),
    };

    /// <summary>
    /// Reads the file into the trace: 1, or 0 if it cannot be read. The results that no line gives
    /// keep the engine's no-result values (kbc's: none found).
    /// </summary>
    public static int Read(string path, CT6* trace)
    {
        trace->m_dLossAtDistance = trace->m_dResultKbi = trace->m_dResultKbh = trace->m_dResultKbg = -1.23456e+31;
        trace->m_dResultKbe = trace->m_dResultKbeFirst = trace->m_dResultKbeSecond = -1.23456e+31;
        trace->m_nResultKbc = 65535;
        try
        {
            foreach (string line in File.ReadAllLines(path))
            {
                string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if ((f.Length == 5 || f.Length == 6) && f[0] == "Event" && trace->m_nEvents < CT6.MaxEvents)
                {
                    CT6Event* evt = CT6.Event(trace, trace->m_nEvents++);
                    evt->m_dStart = Number(f[1]);
                    evt->m_dEnd = Number(f[2]);
                    evt->m_dLoss = Number(f[3]);
                    evt->m_dReflectance = Number(f[4]);
                    evt->m_nCode = f.Length == 6 ? f[5][0] : 0;
                }
                foreach (var (name, offset, isInt) in Settings)
                {
                    if (f.Length == 2 && f[0] == name && isInt)
                    {
                        *(int*)((byte*)trace + offset) = (int)Number(f[1]);
                    }
                    else if (f.Length == 2 && f[0] == name)
                    {
                        *(double*)((byte*)trace + offset) = Number(f[1]);
                    }
                }
            }
            return 1;
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is FormatException)
        {
            return 0;
        }
    }

    /// <summary>Writes the trace's settings and events to the file: 1, or 0 if it cannot be written.</summary>
    public static int Write(string path, CT6* trace)
    {
        var text = new System.Text.StringBuilder();
        foreach (var (name, offset, isInt) in Settings)
        {
            text.AppendLine(name + " " + (isInt ? *(int*)((byte*)trace + offset) : *(double*)((byte*)trace + offset)).ToString(CultureInfo.InvariantCulture));
        }
        for (int i = 0; i < Module1.GetEventCount(trace); i++)
        {
            CT6Event* evt = CT6.Event(trace, i);
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "Event {0} {1} {2} {3}{4}", evt->m_dStart, evt->m_dEnd, evt->m_dLoss, evt->m_dReflectance, evt->m_nCode == 0 ? "" : " " + (char)evt->m_nCode));
        }
        try
        {
            File.WriteAllText(path, text.ToString());
            return 1;
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
        {
            return 0;
        }
    }

    private static double Number(string text)
    {
        return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
    }
}
