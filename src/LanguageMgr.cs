/*
 * Loads the LanguageIOS rows from the Resources JSON asset table/LanguageIOS the first time inst
 * is read. If the asset is missing or empty, the instance gets an empty list, so list is not null
 * on that path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LanguageMgr
{
	public List<LanguageIOS> list;

	static public LanguageMgr inst{
		get{
			if (_inst == null) {
				TextAsset ta = Resources.Load<TextAsset> ("table/LanguageIOS");
				if (ta != null && !string.IsNullOrEmpty (ta.text)) {
					_inst = JsonUtility.FromJson<LanguageMgr> (ta.text);
				} else {
					_inst = new LanguageMgr ();
					_inst.list = new List<LanguageIOS>();
				}
			}

			return _inst;
		}
	}

	static private LanguageMgr _inst;

}
