/*
 * Holds the language and caches one font object per size.
 */
using UnityEngine;
using System.Collections.Generic;

// The current language and its label fonts, one per size; a language change notifies the labels.
public class I18NManager : Observable {
	private static I18NManager instance;
	private string language = "Chinese";
	private Dictionary<int, UIFont> fonts = new Dictionary<int, UIFont>();

	public static I18NManager getInstance() {
		if (instance == null) {
			instance = new I18NManager();
		}
		return instance;
	}

	public string Language {
		get { return language; }
		// All cached fonts are destroyed before observers are told. Any font an observer asks for
		// then is made new, under the new language name.
		set {
			language = value;
			foreach (UIFont font in fonts.Values) {
				Object.Destroy(font.gameObject);
			}
			fonts.Clear();
			notifyObservers();
		}
	}

	/// <summary>
	/// Example: getFont(24) in Chinese makes "ChineseFont24". DontDestroyOnLoad keeps it across
	/// level loads, until the language changes.
	/// </summary>
	public UIFont getFont(int size) {
		UIFont font;
		if (!fonts.TryGetValue(size, out font)) {
			GameObject go = new GameObject(language + "Font" + size);
			Object.DontDestroyOnLoad(go);
			font = go.AddComponent<UIFont>();
			font.size = size;
			fonts[size] = font;
		}
		return font;
	}
}
