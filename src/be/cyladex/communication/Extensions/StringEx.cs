using System;
using System.Linq;

namespace be.cyladex.communication.Extensions
{
/// <summary>
/// Extension methods for strings
/// </summary>
public static class StringEx
{

	/// <summary>
	/// Check if the path specified the directory located in a year directory
	/// </summary>
	/// <param name="path">The directory path</param>
	public static bool IsLogYearDirectory(this string path)
    {
        // Only '\\' is split, so paths with '/' separators are treated as one segment.
        string[] spl = path.Split(new char[] { '\\' });
        string directory = spl.LastOrDefault();

        // Never true, since Split always returns at least one element. A trailing separator gives
        // an empty last segment, and that fails the length check.
        if (directory == null)
            return false;

        if (directory.Length != 4)
            return false;

        int year = 0;
        // Any four digits pass, including "0000". A sign such as "-123" also parses.
        return int.TryParse(directory, out year);
    }

	/// <summary>
	/// Check if the path specifies a log month direectory
	/// </summary>
	/// <param name="path">The directory path</param>
	public static bool IsMonthDirectory(this string path)
    {
        string[] spl = path.Split(new char[] { '\\' });
        string directory = spl.LastOrDefault();

        if (directory == null)
            return false;

        if (directory.Length != 2)
            return false;
        int month = 0;
        if (!int.TryParse(directory, out month))
            return false;

        // The range check excludes "00" and "13". Two-digit parsing still accepts "+1".
        if (month < 1 || month > 12)
            return false;

        return true;
    }

	/// <summary>
	/// Convert a day path (path to a day directory to a datetime instance
	/// </summary>
	/// <param name="dayPath">Path to a day directory</param>
	public static DateTime ToDateTimeFromDayPath(this string dayPath)
    {
        // Expects ...\yyyy\MM\day, with at least three segments. Anything else throws
        // IndexOutOfRange, Format or ArgumentOutOfRange.
        var split = dayPath.Split(new char[] {'\\'});
        var day = split[split.Length - 1];
        var month = split[split.Length - 2];
        var year = split[split.Length - 3];

        return new DateTime(int.Parse(year), int.Parse(month),
            int.Parse(System.Text.RegularExpressions.Regex.Match(day, @"\d+").Value));
    }
}
}
