/*
 * Formats a duration in seconds, rounded to the nearest whole second, as text. For example, 3725.4
 * becomes 1 h 2 min 5 sec, or 62 min 5 sec from SecondsToMin, whose minutes never wrap into hours.
 */
using UnityEngine;

public class TimeCalc : MonoBehaviour {

	private static float timeDisplay;
	private static float timeDisplayMin;
	private static int timeDisplayHour;
	
	public static string SecondsToMinHour (float timeInSeconds) {		
				
		
		timeDisplay = Mathf.RoundToInt(timeInSeconds);
		// The float fields hold whole numbers because each division is truncated through int.
		timeDisplayMin = (int) (timeDisplay / 60.0f);
		timeDisplay = timeDisplay - (timeDisplayMin * 60.0f);
		timeDisplayHour = (int) (timeDisplayMin / 60.0f);
		timeDisplayMin = timeDisplayMin - (timeDisplayHour * 60);
		
		return timeDisplayHour + " h " + timeDisplayMin + " min " + timeDisplay + " sec";
		
	}
	
	public static string SecondsToMin (float timeInSeconds) {
					
		
		timeDisplay = Mathf.RoundToInt(timeInSeconds);
		timeDisplayMin = (int) (timeDisplay / 60.0f);
		timeDisplay = timeDisplay - (timeDisplayMin * 60.0f);
		
		return timeDisplayMin + " min " + timeDisplay + " sec";
		
	}
	
}
