/*
 * Loads one shared language list from a JSON text resource on first access and caches it for later
 * calls.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LanguageList
{
	public List<Language> list;

	static LanguageList _inst = null;
	public static LanguageList inst
	{
		get 
		{
			if (_inst == null){
				TextAsset text = Resources.Load<TextAsset>("table/Language");

				if(text != null &&string.IsNullOrEmpty(text.text) == false){
					_inst = JsonUtility.FromJson<LanguageList>(text.text);
				}else{
					// A missing or empty resource gives an empty, non-null list, and it is cached
					// too, so loading is not retried.
					_inst = new LanguageList();
					_inst.list = new List<Language>();
				}
			}
			return _inst;
		}
	}
}
