using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's texts by key, read once from Resources/Texts: one "key=text" a line, "\n" for a
/// line break, "%1s" and "%2s" for the values the callers put in.
/// </summary>
public static class TextManager {
	private static Dictionary<string, string> texts;

	public static Dictionary<string, string> translate {
		get {
			if (texts == null) {
				texts = new Dictionary<string, string>();
				TextAsset asset = (TextAsset)Resources.Load("Texts", typeof(TextAsset));
				foreach (string line in asset.text.Split('\n')) {
					int i = line.IndexOf('=');
					if (i > 0) {
						texts[line.Substring(0, i)] = line.Substring(i + 1).TrimEnd('\r').Replace("\\n", "\n");
					}
				}
			}
			return texts;
		}
	}
}
