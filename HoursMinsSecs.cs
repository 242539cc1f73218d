/*
 * Splits seconds into whole hours, minutes and seconds, dropping any fraction. Hours never wrap,
 * so 90000 gives 25 hours.
 */
using UnityEngine;

public class HoursMinsSecs {
	public int hours;
	public int mins;
	public int secs;

	// 3725 seconds gives 1 hour, 2 minutes, 5 seconds.
	public static HoursMinsSecs CreateFromFloat(float seconds) {
		int total = Mathf.FloorToInt(seconds);
		HoursMinsSecs hms = new HoursMinsSecs();
		hms.hours = total / 3600;
		hms.mins = total / 60 % 60;
		hms.secs = total % 60;
		return hms;
	}
}
