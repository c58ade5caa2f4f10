using System.Collections.Generic;
using UnityEngine;

namespace DorteTor
{
	/// <summary>
	/// Translations. Resources/Localization/TR.txt holds one "english=turkish" line per text, or
	/// "context|english=turkish" for a text that reads differently in one context.
	/// </summary>
	public sealed class L
	{
		private L ()
		{
		}

		public enum LanguageEnum { EN, TR }

		public static LanguageEnum selectedLanguage { get; private set; }

		private static Dictionary<string, string> texts = new Dictionary<string, string> ();

		public static void load_EN ()
		{
			texts = new Dictionary<string, string> ();
			selectedLanguage = LanguageEnum.EN;
			LogManager.Log ("[L] language : EN");
		}

		public static void load_TR ()
		{
			load ("Localization/TR");
			selectedLanguage = LanguageEnum.TR;
			LogManager.Log ("[L] language : TR (" + texts.Count + " texts)");
		}

		private static void load (string resourcePath)
		{
			texts = new Dictionary<string, string> ();
			TextAsset asset = Resources.Load (resourcePath) as TextAsset;
			foreach (string line in asset.text.Split ('\n')) {
				int i = line.IndexOf ('=');
				if (i > 0) {
					texts [line.Substring (0, i)] = line.Substring (i + 1).TrimEnd ('\r');
				}
			}
		}

		public static string t (string text)
		{
			string translation;
			if (texts.TryGetValue (text, out translation)) {
				return translation;
			}
			return text;
		}

		/// <summary>
		/// Falls back to the context-free translation of text, then to text itself.
		/// </summary>
		public static string t (string context, string text)
		{
			string translation;
			if (texts.TryGetValue (context + "|" + text, out translation)) {
				return translation;
			}
			return t (text);
		}
	}
}
