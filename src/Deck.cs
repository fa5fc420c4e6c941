/*
 * Represents one named deck whose cards are a comma-separated string, built from a dictionary or
 * directly.
 */
using System;
using System.Collections.Generic;

public class Deck {

    public int deckNo { get; set; }
    public string name { get; set; }
    public string card { get; set; }

    public Deck(Dictionary<string, System.Object> dict_deck)
    { 
        if (dict_deck.ContainsKey("deckNo"))
        {
            deckNo = int.Parse(dict_deck["deckNo"].ToString());            
        }
        if (dict_deck.ContainsKey("name"))
        {
            name = dict_deck["name"].ToString();
            
        }
        if (dict_deck.ContainsKey("card"))
        {
            card = dict_deck["card"].ToString();            
        }
    }

    public Deck(int _deckNo, string _name, string _card)
    {
        deckNo = _deckNo;
        name = _name;
        card = _card;
    }
    /// <summary>
    /// Usable only with exactly 30 comma-separated entries: null gives false, and a card string
    /// like a,b splits into 2 and fails; empty entries from doubled commas still count.
    /// </summary>
    public bool CheckEnable()
    {
        if (card == null)
        {
            return false;
        }
        string[] tempcard = card.Split(new char[] { ',' });
        if (tempcard.Length == 30)
        {
            return true;
        }
        else
            return false;
    }
}
