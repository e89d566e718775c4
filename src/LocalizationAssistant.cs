/*
 * Returns Unity's system language. On iOS, a plain Chinese result is split into Simplified or
 * Traditional depending on whether the SDK's language tag starts with zh-Hans.
 */
using UnityEngine;
using System;

public class LocalizationAssistant : MonoBehaviour 
{
	public static SystemLanguage GetSystemLanguage()
	{
		var lang = Application.systemLanguage;
		if (Application.platform == RuntimePlatform.IPhonePlayer && lang == SystemLanguage.Chinese) {
			// Simple Chinese or Traditional Chinese?
			var zhLang = SpineSDK.main.SDKGetCurrentLanguage ();
			if (zhLang.StartsWith ("zh-Hans")) {
				return SystemLanguage.ChineseSimplified;
			} else {
				return SystemLanguage.ChineseTraditional;
			}
		}

		return lang;
	}
}
