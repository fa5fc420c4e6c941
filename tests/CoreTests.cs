using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class CoreTests
{
	static AssetManager Tables()
	{
		Engine.Reset();
		return new GameObject("AssetManager").AddComponent<AssetManager>();
	}

	static void KeysRunFrom(int first, IEnumerable<int> keys)
	{
		Assert.Equal(Enumerable.Range(first, keys.Count()), keys.OrderBy(k => k));
	}

	static IEnumerable<int> Refs(string cell)
	{
		return cell.Split(';', ',').Select(int.Parse).Where(i => i >= 0);
	}

	[Fact]
	public void Tables_are_keyed_as_their_readers_walk_them()
	{
		AssetManager a = Tables();
		Assert.Equal("NULL", a._cardDictionary[0][0][(int)CardElements.en_cardTable.name]);
		KeysRunFrom(0, a._cardDictionary.Keys);
		Assert.Contains(a._cardDictionary.Values, stages => stages.Count > 1);
		foreach (Dictionary<int, string[]> t in new[] { a._skillDictionary, a._skillActionDictionary, a._skillValueInfoDictionary,
			a._skillTargetDictionary, a._skillCastConditionDictionary, a._skillCancelConditionDictionary, a._skillParticleDictionary,
			a._skillEffectDictionary, a._gradeDictionary })
			KeysRunFrom(0, t.Keys);
		KeysRunFrom(1, a._userClassDictionary.Keys);
		Assert.All(a._tutorialDictionary.Keys, k => Assert.True(k % 100 == 1 || a._tutorialDictionary.ContainsKey(k - 1), "tutorial step " + k));
	}

	[Fact]
	public void Every_card_of_the_starter_and_AI_decks_reads_and_its_skills_resolve()
	{
		AssetManager a = Tables();
		GameData data = new GameObject("GameData").AddComponent<GameData>();
		IEnumerable<int> seqs = typeof(GameData).GetFields().Where(f => f.Name.Contains("_deck") && f.FieldType == typeof(string))
			.SelectMany(f => Refs((string)f.GetValue(data))).Distinct();
		foreach (int seq in seqs)
			foreach (string[] row in a._cardDictionary[seq])
			{
				new CardInfo().InitializeCardInfo(row);
				foreach (int skill in Refs(row[(int)CardElements.en_cardTable.skill]))
				{
					string[] s = a._skillDictionary[skill];
					Assert.True(a._skillCastConditionDictionary.ContainsKey(int.Parse(s[4])), "cast condition of skill " + skill);
					foreach (int act in Refs(s[5]))
					{
						string[] x = a._skillActionDictionary[act];
						Assert.True(a._skillEffectDictionary.ContainsKey(int.Parse(x[3])) && Refs(x[4]).All(a._skillValueInfoDictionary.ContainsKey)
							&& a._skillTargetDictionary.ContainsKey(int.Parse(x[5])) && a._skillCancelConditionDictionary.ContainsKey(int.Parse(x[6]))
							&& a._skillParticleDictionary.ContainsKey(int.Parse(x[7])), "action " + act + " of card " + seq);
					}
				}
			}
	}

	[Fact]
	public void ParseEnum_reads_member_names_and_numbers()
	{
		Assert.Equal(CardElements.en_grade.epic, GameUtiles.ParseEnum<CardElements.en_grade>("epic"));
		Assert.Equal(CardElements.en_attribute.water, GameUtiles.ParseEnum<CardElements.en_attribute>(" water "));
		Assert.Equal((BattleBoard.en_zoneIndex)3, GameUtiles.ParseEnum<BattleBoard.en_zoneIndex>("3"));
	}

	[Theory]
	[InlineData("Tamer01", true)]
	[InlineData("김철수", true)]
	[InlineData("ab;cd", false)]
	[InlineData(null, false)]
	public void IsValidName_takes_letters_and_digits_only(string name, bool valid)
	{
		Engine.Reset();
		Assert.Equal(valid, GameUtiles.GetInstance.IsValidName(name));
	}
}
