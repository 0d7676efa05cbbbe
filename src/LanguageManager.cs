/*
 * Turns text keys into strings in the chosen language. Init runs only once and takes the language
 * either from the system, through LanguageChecker, or from a saved PlayerPrefs value; it then
 * indexes every Language row by its key. Each GetTxt call runs Init first, so lookups work without
 * a separate setup call. Setting languageType saves the new value and announces it through the
 * delegate and through the EventDispatcher key that LanguageComponent listens on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager:SingerObject<LanguageManager>
{

	public static string OnLanguageChangeKey = "OnLanguageChange";
	public System.Action OnLanguageChange;

	public enum LanguageType{
		EN = 0,
		CN = 1,
		HANT = 2,
		GER = 3,
		FRAN = 4,
		JAP = 5,
		KOR = 6
	}

	public bool UseSystemLanguage = true;


	private Dictionary<string,Language> languages;

	private bool isInit = false;

	public void Init(){
	
		if (isInit)
			return;
		isInit = true;

		if (UseSystemLanguage) {
			SingerObject<LanguageChecker>.inst.Init ();
			_languageType = SingerObject<LanguageChecker>.inst.lt;
		} else {
			// A saved PlayerPrefs value wins. Otherwise the languageSet resource text is parsed as
			// the int value of the enum.
			_languageType = (LanguageType)PlayerPrefs.GetInt ("_languageType", int.Parse(SingerObject<ResourcesMgr>.inst.LoadText("languageSet","0")));
		}

		languages = new Dictionary<string, Language> ();

		UtilsCollections.ListDoSomething<Language> (
			LanguageList.inst.list,
			(Language lan,int ind)=>{
				// If two rows share a key, the later row overwrites the earlier one.
				languages[lan.key] = lan;
			}
		);

	}

	/// <summary>
	/// GetLanguageTitle casts each index to LanguageType, so this order must match the enum values
	/// 0–6. Each entry is then fetched in its own language.
	/// </summary>
	public static List<string> languageTitle = new List<string>(){
		"English",
		"CN",
		"HANT",
		"GER",
		"FRAN",
		"JAP",
		"KOR"
	};
	private List<string> _languageTitle;
	private string[] _languageTitleArr;

	public List<string> GetLanguageTitle(){

		// The list is built once and cached. It does not need rebuilding when the language
		// changes, because each name is fetched in its own language, not the current one.
		if (_languageTitle == null) {
			_languageTitle = new List<string>();
			UtilsCollections.ListDoSomething<string>(LanguageManager.languageTitle,(string key,int i)=>{
				_languageTitle.Add(SingerObject<LanguageManager>.inst.GetTxt(key,(LanguageManager.LanguageType)i));		
			});
		}

		return _languageTitle;
	}

	public string[] GetLanguageTitleArray(){

		if (_languageTitleArr == null)
			_languageTitleArr = GetLanguageTitle ().ToArray ();

		return _languageTitleArr;

	}

	private LanguageType _languageType;

	public LanguageType languageType {
		get {
			return _languageType;
		}
		set {
			_languageType = value;
			PlayerPrefs.SetInt("_languageType",(int)languageType);
			UtilsEvent.Excute (OnLanguageChange);
			SingerObject<EventDispatcher>.inst.DispatchEvent (
				OnLanguageChangeKey,
				null
			);

		}
	}

	public string GetTxt(string key){
	
		Init ();

		return GetTxt(key,languageType);
	}

	public string GetTxt(string key,LanguageType __languageType){

		Init ();
		
		if (string.IsNullOrEmpty (key)) {
			Debug.Log ("<color=#ff0000ff>string.IsNullOrEmpty (key)</color>");
			return string.Empty;
		}
	
		Language lan = UtilsCollections.GetByKey<string, Language>(languages,key);
	
		if (lan == null) {

			Debug.Log ("<color=#ff0000ff>没有对应语言,key=" + key + "</color>");
			// A key with no row returns the key itself, so the missing text shows up on screen. An
			// empty key returns an empty string instead.
			return key;
		}
	
		switch (__languageType) {
			case LanguageType.CN:
				return lan.cn;
			case LanguageType.HANT:
				return lan.hant;
			case LanguageType.GER:
				return lan.ger;
			case LanguageType.FRAN:
				return lan.fran;
			case LanguageType.JAP:
				return lan.jap;
			case LanguageType.KOR:
				return lan.kor;
			// Covers EN and any int value outside the named members.
			default:
				return lan.en;
		}
	}

}
