using System;
using System.Linq;

public static class RuntimeUtils
{
    // "mm:ss:ff", ff being hundredths of a second.
    public static string FormatTime(float seconds)
    {
        int hundredths = (int)Math.Round(seconds * 100.0);
        return string.Format("{0:00}:{1:00}:{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
    }

    // Keeps the characters the HUD font can show (printable ASCII), trimmed.
    public static string Normalize(string name)
    {
        return new string(name.Where(c => c >= ' ' && c <= '~').ToArray()).Trim();
    }
}
