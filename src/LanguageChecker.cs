/*
 * Maps the device's system language to a LanguageManager.LanguageType and stores it in lt when
 * Init runs. LanguageManager.Init reads it when UseSystemLanguage is set.
 */
using UnityEngine;

public class LanguageChecker:SingerObject<LanguageChecker>
{
	
	public LanguageManager.LanguageType lt;

	public void Init(){
		switch (Application.systemLanguage) {
			case SystemLanguage.French:
				lt = LanguageManager.LanguageType.FRAN;
				break;
			case SystemLanguage.German:
				lt = LanguageManager.LanguageType.GER;
				break;
			case SystemLanguage.Japanese:
				lt = LanguageManager.LanguageType.JAP;
				break;
			case SystemLanguage.Korean:
				lt = LanguageManager.LanguageType.KOR;
				break;
			case SystemLanguage.ChineseTraditional:
				lt = LanguageManager.LanguageType.HANT;
				break;
			case SystemLanguage.ChineseSimplified:
			// Generic Chinese is treated as simplified. Any language not listed here falls to EN
			// in the default branch.
			case SystemLanguage.Chinese:
				lt = LanguageManager.LanguageType.CN;
				break;
			default:
				lt = LanguageManager.LanguageType.EN;
				break;
		}
	}

}
