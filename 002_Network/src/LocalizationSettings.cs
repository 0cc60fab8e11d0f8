using System;
using UnityEngine;

[Serializable]
public class LocalizationSettings : ScriptableObject
{
#if UNITY_EDITOR
	[SerializeField]
	public string projectKey;
	[SerializeField]
	public string documentKey;
#endif
    public string[]	sheetTitles;
	public bool		useSystemLanguagePerDefault = true;
	public string	defaultLangCode = "EN";
}
