using UnityEngine;

using System.Collections.Generic;
using MiniJSON;

public class JsonParser : Singleton<JsonParser> {
	/// <summary>
	/// 1차 Depth Json 파싱
	/// key로 Value값 반환, 없으면 -1 반환
	/// </summary>
	/// <param name="json">Json.</param>
	/// <param name="key">Key.</param>
	public string GetValueFromJson(string json, string key){
		// "-1" is returned both when the key is absent and when parsing fails; callers cannot tell
		// the two apart.
		string value = "-1";
		try{
			Dictionary<string, object> dict = Json.Deserialize(json) as Dictionary<string,object>;
			if(dict.ContainsKey(key)){
				value = dict[key].ToString();
			}
		}
		catch{
			CustomDialog _errorMsg = DialogManager.GetInstance.CreateDialog("Error", "json parsing error. key : " + key);
			_errorMsg.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
		}
		return value;
	}

	/// <summary>
	/// 2차 Depth Json 파싱
	/// JsonParser.GetValueFromJsonParam 로 호출
	/// key로 Value값 반환, 없으면 -1 반환
	/// </summary>
	/// <param name="json">Json.</param>
	/// <param name="key">Key.</param>
	public string GetValueFromJsonParam(string json, string key) {
		string value = "-1";
		try {
			Dictionary<string, object> dict = Json.Deserialize(json) as Dictionary<string,object>;
			// The value is read only from the nested "param" object; a reply without it ends in
			// the catch block and returns "-1".
			Dictionary<string, object> param = dict["param"] as Dictionary<string,object>;
			if(param.ContainsKey(key)){
				value = param[key].ToString();
			}
		}
		catch{
			CustomDialog _errorMsg = DialogManager.GetInstance.CreateDialog("Error", "json parsing error. key : " + key);
			_errorMsg.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
		}
		return value;
	}
	
	/// <summary>
	/// Json - param 에 있는 Array데이터 반환
	/// </summary>
	/// <returns>The value from json parameter value.</returns>
	/// <param name="json">Json.</param>
	public List<object> GetListFromJsonParam(string json) {
		// Returns null when "param" is missing or is not an array, as well as on a parse error.
		List<object> list = null;
		try{
			Dictionary<string, object> dict = Json.Deserialize(json) as Dictionary<string,object>;
			if(dict.ContainsKey("param")){
				list = dict["param"] as List<object>;
			}
		}
		catch{
			// This error message shows the whole reply text rather than a key.
			CustomDialog _errorMsg = DialogManager.GetInstance.CreateDialog("Error", "json parsing error. key : " + json);
			_errorMsg.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
		}
		return list;
	}
	
	/// <summary>
	/// Json 파싱 - Array 반환(커스텀키)
	/// </summary>
	/// <returns>The value from json parameter with key.</returns>
	/// <param name="json">Json.</param>
	/// <param name="key">Key.</param>
	public List<object> GetListFromJsonParam(string json, string key) {
		// Reads an array under the given key inside "param"; a value of another type gives null.
		List<object> list = null;
		try{
			Dictionary<string, object> dict = Json.Deserialize(json) as Dictionary<string,object>;
			Dictionary<string, object> param = dict["param"] as Dictionary<string,object>;
			if(param.ContainsKey(key)){
				list = param[key] as List<object>;
			}
		}
		catch{
			CustomDialog _errorMsg = DialogManager.GetInstance.CreateDialog("Error", "json parsing error. key : " + json);
			_errorMsg.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
		}
		return list;
	}
	
	/// <summary>
	/// Json 파싱 - Array 반환
	/// JsonParser.GetValueFromJsonArray
	/// </summary>
	/// <returns>The value from json array.</returns>
	/// <param name="json">Json.</param>
	/// <param name="key">Key.</param>
	public List<object> GetValueFromJsonArray(string json, string key) {
		List<object> list = null;
		try{
			Dictionary<string, object> dict = Json.Deserialize(json) as Dictionary<string,object>;
			Dictionary<string, object> param = dict["param"] as Dictionary<string,object>;
			if(param.ContainsKey(key)){
				list = param[key] as List<object>;
			}
		}
		catch{
			CustomDialog _errorMsg = DialogManager.GetInstance.CreateDialog("Error", "json parsing error. key : " + json);
			_errorMsg.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
		}
		return list;
	}
}
