using System;
using System.Collections.Generic;

/// <summary>
/// The player's money: gold, diamonds and the six spirits used to make and break cards. Each reply
/// that carries a wallet overwrites the values it names.
/// </summary>
public class Wallet {

	public int _gold;
	public int _dia;

	public int _spiritFire;
	public int _spiritWater;
	public int _spiritEarth;
	public int _spiritWind;
	public int _spiritLight;
	public int _spiritDark;

	public void SetWallet(Dictionary<string, System.Object> dict_wallet)
	{
		if (dict_wallet == null)
			return;

		_gold			= Read(dict_wallet, "gold", _gold);
		_dia			= Read(dict_wallet, "dia", _dia);
		_spiritFire		= Read(dict_wallet, "fire", _spiritFire);
		_spiritWater	= Read(dict_wallet, "water", _spiritWater);
		_spiritEarth	= Read(dict_wallet, "earth", _spiritEarth);
		_spiritWind		= Read(dict_wallet, "wind", _spiritWind);
		_spiritLight	= Read(dict_wallet, "light", _spiritLight);
		_spiritDark		= Read(dict_wallet, "dark", _spiritDark);
	}

	static int Read(Dictionary<string, System.Object> dict, string key, int current)
	{
		if (dict.ContainsKey(key) && dict[key] != null)
			return Convert.ToInt32(dict[key].ToString());
		return current;
	}
}
