/*
 * Extension helpers that convert between Unix seconds and UTC DateTime values, and capitalise
 * strings.
 */
using System;

public static class Extensions {
    public static DateTime FromUnixTime(this long unixTime) {
        var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return epoch.AddSeconds(unixTime);
    }
	
	public static long ToUnixTime(this DateTime date) {
		var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// Gives seconds after the epoch, rounded to the nearest whole second by Convert.ToInt64.
		return Convert.ToInt64((date - epoch).TotalSeconds);
	}

	public static string UppercaseFirst(this string s) {
	    // Check for empty string.
	    if (string.IsNullOrEmpty(s)) {
	      // Null or empty input yields an empty string, and "abc" becomes "Abc".
	      return string.Empty;
	    }
	    // Return char and concat substring.
	    return char.ToUpper(s[0]) + s.Substring(1);
	}
}
