/*
 * Reads a comma-separated text asset into key-to-text dictionaries: one for the language chosen at
 * load time, plus fixed Korean and English ones. Lookups return the Korean or English text for a
 * key, with markers turned back into line breaks and commas. The dictionaries are static, and
 * Awake rebuilds them from the assigned asset.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LocalizationManager : Singleton<LocalizationManager> {

	public TextAsset _UILocalizationTextAsset;
	public static Dictionary<string, string> _UILocalizationDictionary;
	public static Dictionary<string, string> languageKorDict;
	public static Dictionary<string, string> languageEngDict;

	public bool isLocalizationLoadSuccess;

	void Awake() {
		_UILocalizationDictionary = new Dictionary<string, string>();

		//new - 언어 선택(kor,eng)
		languageKorDict = new Dictionary<string, string>();
		languageEngDict = new Dictionary<string, string>();

		// Set to true only after every line is stored; a repeated key makes Dictionary.Add throw
		// partway through, which leaves it false.
		isLocalizationLoadSuccess = false;

		//using local csv
		MakeLocalizationCSV();

	}
	
	IEnumerator LoadLocalizationCSVFromAmazon () {

		string url = "http://assets.example/csv/UILocalization.csv";
		WWW www = new WWW(url);

		yield return www;

		MakeLocalizationCSV();
	}

	/// <summary>
	/// 로컬라이징 csv 텍스트파일을 원하는 자료구조에 담는 함수
	/// 화일위치 resources/csv/UILocalization.csv
	/// key:string, value[kor]:string, value[eng]:string, value[ch]:string, value[jp]:string
	/// </summary>
	public void MakeLocalizationCSV(){
		string[] lines = _UILocalizationTextAsset.text.Split(new[] { "\n"[0] });

		//CSV 라인별로 Dict에 저장
		foreach(string lineString in lines) {
			if (lineString.Trim().Length == 0) {
				continue;
			}
			// Cells are split at every comma, so values store "|" for a comma and "_" for a line
			// break. Cell 0 is the key, and the current-language column is the language enum value
			// plus one.
			string[] cell = lineString.Split(new[] { ","[0] });
			// [0]:header(key), header[ko]:value, [1]:eng, [2]:ch, [3]:jp 
			_UILocalizationDictionary.Add(cell[0], cell[(int)GameData.GetInstance._languageEnum+1]);

			//new - 언어 딕셔너리추가
			languageKorDict.Add(cell[0], cell[1]);
			languageEngDict.Add(cell[0], cell[2]);
		}
		isLocalizationLoadSuccess = true;
	}

	/// <summary>
	/// 현재 언어에 대한 Value값 리턴
	/// </summary>
	/// <returns>The language value.</returns>
	/// <param name="key">Key.</param>
	public string GetLanguageValue(string key){
		string localization;

		switch (GameData.GetInstance._languageEnum) {
		case GameElements.en_language.Korean: languageKorDict.TryGetValue(key, out localization);
			break;
		case GameElements.en_language.English: languageEngDict.TryGetValue(key, out localization);
			break;
		// Any language other than English reads the Korean dictionary.
		default: languageKorDict.TryGetValue(key, out localization);
			break;
		}

		// A missing key leaves localization null and gives an empty string; otherwise "a|b_c"
		// comes back as "a,b" with "c" on a new line.
		if (localization == null) {
			return string.Empty;
		}
		return localization.Replace("_", "\n").Replace("|", ",");
	}

	public string GetLanguageValue(string key, GameElements.en_language language){
		string localization;
		
		switch (language) {
		case GameElements.en_language.Korean: languageKorDict.TryGetValue(key, out localization);
			break;
		case GameElements.en_language.English: languageEngDict.TryGetValue(key, out localization);
			break;
		default: languageKorDict.TryGetValue(key, out localization);
			break;
		}
		
		if (localization == null) {
			return string.Empty;
		}
		return localization.Replace("_", "\n").Replace("|", ",");
	}
}
