/*
 * Formats whole numbers with comma thousands separators, whatever the player's locale.
 */
using System.Globalization;

public static class NumberHelper {
	// 1234567 gives "1,234,567".
	public static string NumberFormat(int number) {
		return number.ToString("N0", CultureInfo.InvariantCulture);
	}
}
