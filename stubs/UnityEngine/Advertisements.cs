// The engine stand-in's part for Unity Ads: a stand-in for the ad network's rewarded video, shows nothing.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	/// <summary>Show reports the video as watched to the end.</summary>
	public static class Advertisement
	{
		public static void Show(string placementId = null, ShowOptions options = null)
		{
			if (options != null && options.resultCallback != null)
				options.resultCallback(ShowResult.Finished);
		}
	}
}
