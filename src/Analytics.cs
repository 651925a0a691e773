using UnityEngine;

/// <summary>
/// The scene's Google Analytics tracker, or null where there is none.
/// </summary>
public static class Analytics
{
	public static GoogleAnalyticsV3 GA { get { return Object.FindObjectOfType<GoogleAnalyticsV3>(); } }
}
