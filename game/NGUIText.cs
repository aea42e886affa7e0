using System;
using UnityEngine;

/// <summary>
/// The texts of one language; the same index means the same text in every language.
/// </summary>
[Serializable]
public class NGUIMultiLanguageText
{
	public string[] texts;
}

/// <summary>
/// A table of display texts per language, indexed by CommonStaticData.LANGUAGE_TYPE.
/// </summary>
public class NGUIText : MonoBehaviour
{
	public NGUIMultiLanguageText[] textMultiLanguageArray;

	/// <summary>
	/// The text for the current language, or the first language's when that one has none.
	/// </summary>
	public string GetText(int nIndex)
	{
		int nLanguage = CommonStaticData.LANGUAGE_TYPE;
		if(nLanguage < textMultiLanguageArray.Length && textMultiLanguageArray[nLanguage] != null)
		{
			string[] texts = textMultiLanguageArray[nLanguage].texts;
			if(texts != null && nIndex < texts.Length && texts[nIndex] != null)
			{
				return texts[nIndex];
			}
		}
		return textMultiLanguageArray[0].texts[nIndex];
	}
}
