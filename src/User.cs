/*
 * Copies the login reply's fields into the account. Each value is read through ToString and then
 * Convert.ToInt32, so a number and a numeric string both parse, while a non-numeric value throws.
 * Grade data arrives separately through SetGradeInfo.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The player's account as the lobby's login reply gives it; a missing key leaves that field as it
/// was.
/// </summary>
public class User {

	public int usn;
	public string nickname = string.Empty;
	public int level = 1;
	public int tutorial;
	public int accountNO;
	public GameElements.en_userStatus status = GameElements.en_userStatus.waiting;

	// 랭크 정보
	public int userClass = 1;
	public int rank;
	public int medal;

	// 등급전 정보
	public int grade;
	public int gradePoint;

	public void SetUser(Dictionary<string, System.Object> dict_user)
	{
		if (dict_user.ContainsKey("usn"))		{ usn = Convert.ToInt32(dict_user["usn"].ToString()); }
		if (dict_user.ContainsKey("nn"))		{ nickname = dict_user["nn"].ToString(); }
		if (dict_user.ContainsKey("level"))		{ level = Convert.ToInt32(dict_user["level"].ToString()); }
		if (dict_user.ContainsKey("tutorial"))	{ tutorial = Convert.ToInt32(dict_user["tutorial"].ToString()); }
		if (dict_user.ContainsKey("an"))		{ accountNO = Convert.ToInt32(dict_user["an"].ToString()); }
		// The key is "Class" with a capital C; dictionary lookup is case-sensitive.
		if (dict_user.ContainsKey("Class"))		{ userClass = Convert.ToInt32(dict_user["Class"].ToString()); }
		if (dict_user.ContainsKey("rank"))		{ rank = Convert.ToInt32(dict_user["rank"].ToString()); }
		if (dict_user.ContainsKey("medal"))		{ medal = Convert.ToInt32(dict_user["medal"].ToString()); }

		// A class below 1 is raised to 1, the same as the default.
		if (userClass < 1)
			userClass = 1;

		// Every call resets the status to waiting, even when the reply carries only some keys.
		status = GameElements.en_userStatus.waiting;
	}

	public void SetGradeInfo(Dictionary<string, System.Object> dict_grade)
	{
		if (dict_grade.ContainsKey("grade"))		{ grade = Convert.ToInt32(dict_grade["grade"].ToString()); }
		if (dict_grade.ContainsKey("gradePoint"))	{ gradePoint = Convert.ToInt32(dict_grade["gradePoint"].ToString()); }
	}
}
