/*
 * Keeps one shared static dictionary of translations. AddTranslation keeps the first value for a
 * key unless overwrite is true. A lookup miss returns a visible "TRANSLATION FAIL: " marker
 * instead of throwing.
 */
using System.Collections.Generic;
public sealed class Localization {
	public static Dictionary<string, string> translations = new Dictionary<string, string>();
	public static void AddTranslation(string key, string value)
	{
		AddTranslation(key, value, false);
	}
	public static void AddTranslation(string key, string value, bool overwrite)
	{
		if (translations.ContainsKey(key))
		{
			if (overwrite)
				translations.Remove(key);
			else
				return;

		}
		
		translations.Add (key, value);
	}
	public static string GetTranslation(string stringToTranslate) {

		if (translations.ContainsKey(stringToTranslate))
		{
			return translations[stringToTranslate];
		}

		return "TRANSLATION FAIL: " + stringToTranslate;
	}
}
