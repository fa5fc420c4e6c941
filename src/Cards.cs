/*
 * Fills two card strings from a key/value dictionary. SetUserCard leaves a field unchanged when
 * its key is absent, so a partial dictionary updates only what it carries; a value whose text is
 * exactly null becomes an empty string.
 */
using System;
using System.Collections.Generic;

public class Cards {

	public string _defaultCard { get; set; }
	public string _allCard { get; set; }

	public Cards()
	{
	}
    public void SetUserCard(Dictionary<string, System.Object> dict_user)
    {
        string str = string.Empty;

        if (dict_user.ContainsKey("defaultCard"))
        {
            str = dict_user["defaultCard"].ToString();

            if (str == "null")
            {
                _defaultCard = string.Empty;
            }
            else
            {
                _defaultCard = str;
            }
        }
        if (dict_user.ContainsKey("allCard"))
        {
            str = dict_user["allCard"].ToString();

            if (str == "null")
            {
                _allCard = string.Empty;
            }
            else
            {
                _allCard = str;
            }
        }
    }
}
