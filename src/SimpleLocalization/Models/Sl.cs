using System.Collections.Generic;
using UnityEngine;

namespace SimpleLocalization.Models
{
	/// <summary>
	/// Strings from Resources/Localization (key=value lines), read once; a key it lacks comes back as it is.
	/// </summary>
	public static class Sl
	{
		private static Dictionary<string, string> _values;

		public static string GetValue(string key)
		{
			if (_values == null) {
				_values = new Dictionary<string, string>();
				TextAsset asset = Resources.Load<TextAsset>("Localization");
				if (asset != null)
					foreach (string line in asset.text.Split('\n')) {
						int index = line.IndexOf('=');
						if (index > 0)
							_values[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
					}
			}
			string value;
			return key != null && _values.TryGetValue(key, out value) ? value : key;
		}
	}
}
