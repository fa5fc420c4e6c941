/*
 * Coroutine handlers for battle commands from the server, each overriding a base-class hook and
 * receiving the raw JSON message. Most read short keys from the message's param object through
 * JsonParser, turn zone names and indexes into board cards, and await the matching BattleManager,
 * TurnManager or BattleBoard coroutine. Card targets reach BattleManager through the static
 * BattleData.communicationTargetCard, which handlers set before a call and clear afterwards. Most
 * handlers finish by setting BattleManager._validationFlag and then compo_Game.isNextDo to true
 * after their awaited work. Select-target, timer-tick, end-turn and login never set isNextDo, and
 * time-over sets it only on one branch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class BattleCommandProc : BattleCommandLib
{
    /// <summary>
    /// The phase flow is started but not awaited; isNextDo is released one second later while that
    /// flow may still be running.
    /// </summary>
    protected override IEnumerator CMDF_DragonFighting(string data)
    {
        StartCoroutine(TurnManager.GetInstance.StartPhaseFlow());
        yield return new WaitForSeconds(1f);
        NetworkManager.GetInstance.compo_Game.isNextDo = true;
    }
    protected override IEnumerator CMDF_ExitRoom(string data)
    {
        yield return null;
        NetworkManager.GetInstance.compo_Game.isNextDo = true;
    }
    /// <summary>
    /// The selected card and the target are each sent as a zone name (sz, tz) plus an index within
    /// that zone (sci, tci). The highlights are redrawn and the shared target fields are cleared
    /// only after UseCard has finished.
    /// </summary>
    protected override IEnumerator CMDF_UseCard(string data)
    {
        BattleBoard.en_zoneIndex selectCardZone = GameUtiles.ParseEnum<BattleBoard.en_zoneIndex>(JsonParser.GetInstance.GetValueFromJsonParam(data, "sz"));
        int selectCardIndex = Convert.ToInt32(JsonParser.GetInstance.GetValueFromJsonParam(data, "sci"));

        BattleBoard.en_zoneIndex targetCardZone = GameUtiles.ParseEnum<BattleBoard.en_zoneIndex>(JsonParser.GetInstance.GetValueFromJsonParam(data, "tz"));
        int targetCardIndex = Convert.ToInt32(JsonParser.GetInstance.GetValueFromJsonParam(data, "tci"));

        yield return StartCoroutine(BattleManager.GetInstance.UseCard(selectCardZone, selectCardIndex, targetCardZone, targetCardIndex));
        BattleManager.GetInstance.drawHighlight.HandZoneHighLight();
        BattleData.communicationTargetCard = null; BattleData.communicationAttackTarget = null;
        BattleManager._validationFlag = true;
        NetworkManager.GetInstance.compo_Game.isNextDo = true;
    }
    /// <summary>
    /// The target is passed through BattleData.communicationTargetCard, not as an argument, so it
    /// is set before UseTamerSkill and cleared after it.
    /// </summary>
    protected override IEnumerator CMDF_UseTamerSkill(string data)
    {
        string who = JsonParser.GetInstance.GetValueFromJsonParam(data, "who");
        BattleBoard.en_zoneIndex targetZone = GameUtiles.ParseEnum<BattleBoard.en_zoneIndex>(JsonParser.GetInstance.GetValueFromJsonParam(data, "tz"));
        // When tz is none the tci key is never read, so a skill with no target can omit it and
        // gets a null target card.
        GameObject targetCard = ((targetZone != BattleBoard.en_zoneIndex.none) ? BattleBoard.FindZone(targetZone)._zone[Convert.ToInt32(JsonParser.GetInstance.GetValueFromJsonParam(data, "tci"))] : null);

        BattleData.communicationTargetCard = targetCard;
        yield return StartCoroutine(BattleManager.GetInstance.UseTamerSkill(who));
        BattleManager.GetInstance.drawHighlight.HandZoneHighLight();
        BattleData.communicationTargetCard = null; BattleData.communicationAttackTarget = null;
        BattleManager._validationFlag = true;
        NetworkManager.GetInstance.compo_Game.isNextDo = true;
    }
    /// <summary>
    /// Mulligan result: md and od list the hand positions each side returns to its deck.
    /// </summary>
    protected override IEnumerator CMDF_StartCardReturnDeck(string data)
    {
        List<object> my_deck_card_list = JsonParser.GetInstance.GetListFromJsonParam(data, "md");
        List<object> opponent_deck_card_list = JsonParser.GetInstance.GetListFromJsonParam(data, "od");

        // Reversing makes the higher positions go first: a server list [1, 3] becomes [3, 1]. If
        // moving a card shifts the cards after it down, moving position 3 first leaves the card at
        // position 1 where it was.
        my_deck_card_list.Reverse();
        opponent_deck_card_list.Reverse();

        // The GameObjects are collected before any card moves, so the list keeps the returned
        // cards themselves even after their hand positions change. Only the player's own returned
        // cards are collected.
        List<GameObject> myChangeList = new List<GameObject>();
        List<GameObject> opChangeList = new List<GameObject>();

        for (int i = 0; i < my_deck_card_list.Count; i++)
            myChangeList.Add(BattleBoard.FindZone(BattleBoard.en_zoneIndex.ZoneMyHand)._zone[Convert.ToInt32(my_deck_card_list[i])]);
        
        for (int i = 0; i < my_deck_card_list.Count; i++)
            BattleBoard.GetInstance.MoveCard(BattleBoard.en_zoneIndex.ZoneMyHand, Convert.ToInt32(my_deck_card_list[i]), BattleBoard.en_zoneIndex.ZoneMyDeck);
        
        for (int i = 0; i < opponent_deck_card_list.Count; i++)
            BattleBoard.GetInstance.MoveCard(BattleBoard.en_zoneIndex.ZoneOpHand, Convert.ToInt32(opponent_deck_card_list[i]), BattleBoard.en_zoneIndex.ZoneOpDeck);

        // Without a SelectionPanel in the scene there is nothing to finish the mulligan with, so
        // the game socket is closed and a dialog offers the way back to the lobby. isNextDo is
        // still set below.
        if (GameObject.Find("SelectionPanel") == null)
        {
            NetworkManager.GetInstance.StartCoroutine(NetworkManager.GetInstance.compo_Game.SocketClose());
            CustomDialog custom = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"), "서버와 연결이 끊어졌습니다.", false);
            custom.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(BattleManager.GetInstance.MoveToLobby), ButtonColorType.GRAY);
        }

        else
            yield return StartCoroutine(GameObject.Find("SelectionPanel").GetComponent<CardSelection>().CompleteProcess(myChangeList));
        
        BattleManager._validationFlag = true;
        NetworkManager.GetInstance.compo_Game.isNextDo = true;
    }
    /// <summary>
    /// int.Parse throws on a missing sci, while the other handlers use Convert.ToInt32, which turns
    /// a null string into 0.
    /// </summary>
    protected override IEnumerator CMDF_ReturnDeckCard(string data)
    {
        BattleBoard.en_zoneIndex selectZone = GameUtiles.ParseEnum<BattleBoard.en_zoneIndex>(JsonParser.GetInstance.GetValueFromJsonParam(data, "sz"));
        int selectCardIndex = int.Parse(JsonParser.GetInstance.GetValueFromJsonParam(data, "sci"));

        yield return StartCoroutine(BattleManager.GetInstance.ReturnCard(selectZone, selectCardIndex));
        BattleManager.GetInstance.drawHighlight.HandZoneHighLight();
        BattleManager.GetInstance.turnManagerCompo.IsDoneActive();
        BattleManager._validationFlag = true;

        yield return null;
        NetworkManager.GetInstance.compo_Game.isNextDo = true;
    }
    /// <summary>
    /// This handler answers a pending target choice. It hands over the chosen card, marks the
    /// selection done and counts one selection off _isSelectCount. It does not set isNextDo.
    /// </summary>
    protected override IEnumerator CMDF_SelectTargetCard(string data)
    {
        BattleBoard.en_zoneIndex targetZone = GameUtiles.ParseEnum<BattleBoard.en_zoneIndex>(JsonParser.GetInstance.GetValueFromJsonParam(data, "tz"));
        int targetCardIndex = Convert.ToInt32(JsonParser.GetInstance.GetValueFromJsonParam(data, "tci"));
        GameObject targetCard = BattleBoard.FindZone(targetZone)._zone[targetCardIndex];
        
        BattleData.communicationTargetCard = targetCard;
        BattleManager.GetInstance._isSelectDone = true;
        BattleManager.GetInstance._isSelectCount--;
        LabelMessage.GetInstance.ShowSkillMessage(string.Empty);

        yield return null;
    }
    /// <summary>
    /// Both cards are looked up by zone and index before anything runs. The attack itself runs only
    /// when both lookups return a card.
    /// </summary>
    protected override IEnumerator CMDF_AttackCard(string data)
    {
        BattleBoard.en_zoneIndex selectZone = GameUtiles.ParseEnum<BattleBoard.en_zoneIndex>(JsonParser.GetInstance.GetValueFromJsonParam(data, "sz"));
        int selectCardIndex = Convert.ToInt32(JsonParser.GetInstance.GetValueFromJsonParam(data, "sci"));
        GameObject selectCard = BattleBoard.FindZone(selectZone)._zone[selectCardIndex];

        BattleBoard.en_zoneIndex targetZone = GameUtiles.ParseEnum<BattleBoard.en_zoneIndex>(JsonParser.GetInstance.GetValueFromJsonParam(data, "tz"));
        int targetCardIndex = Convert.ToInt32(JsonParser.GetInstance.GetValueFromJsonParam(data, "tci"));
        GameObject targetCard = BattleBoard.FindZone(targetZone)._zone[targetCardIndex];

        if (selectCard != null && targetCard != null)
            yield return StartCoroutine(BattleManager.GetInstance.AttackCard(selectCard, targetCard));

        // Extinction is processed before and after the evolution events, so cards destroyed by the
        // attack are handled first and cards removed by an evolution are handled afterwards.
        yield return StartCoroutine(BattleManager.GetInstance.ExtinctionProc(selectCard));

        // Evolution events with the minionAttack condition run first for the attacker's own side
        // (oneself or opponent) and then for both sides. An owner value other than these two skips
        // the side-specific pass.
        switch (selectCard.GetComponent<Card>().owner)
        {
            case BattleManager.en_tamer.myTamer:
                yield return StartCoroutine(BattleManager.GetInstance.GenerateEvolutionEvent(selectCard, EvolutionTable.en_condition.minionAttack, SkillElements.en_owner.oneself));
                break;
            case BattleManager.en_tamer.opponentTamer:
                yield return StartCoroutine(BattleManager.GetInstance.GenerateEvolutionEvent(selectCard, EvolutionTable.en_condition.minionAttack, SkillElements.en_owner.opponent));
                break;
        }

        yield return StartCoroutine(BattleManager.GetInstance.GenerateEvolutionEvent(selectCard, EvolutionTable.en_condition.minionAttack, SkillElements.en_owner.both));
        yield return StartCoroutine(BattleManager.GetInstance.ExtinctionProc(selectCard));

        TurnManager.GetInstance.IsDoneActive();
        BattleManager.GetInstance.drawHighlight.HandZoneHighLight();
        BattleManager._validationFlag = true;
        NetworkManager.GetInstance.compo_Game.isNextDo = true;
    }
    /// <summary>
    /// rs is read from the top level of the message, while iw below is read from its param object.
    /// Only rs == 0 shows results; any other value shows a restart-error dialog.
    /// </summary>
    protected override IEnumerator CMDF_GameResult(string data)
    {
        int result = Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson(data, "rs"));

        if (result == 0)
        {
            GameData.GetInstance.user.status = GameElements.en_userStatus.waiting;

            Dictionary<string, object> dict = Json.Deserialize(data) as Dictionary<string, object>;
            Dictionary<string, object> dict_param = dict["param"] as Dictionary<string, object>;

            // Each result field keeps its default when its key is absent: no grade-up, 0
            // experience, grade 0, 0 grade points and card index -1.
            List<object> list_mission = null;

            if (dict_param.ContainsKey("mission"))
            {
                list_mission = dict_param["mission"] as List<object>;
            }

            bool _bgradeup = false;
            int _addexp = 0;
            int _grade = 0;
            int _gradepoint = 0;
            int _cardidx = -1;

            if(dict_param.ContainsKey("exp"))
            {
                int _exp = int.Parse(dict_param["exp"].ToString());
                int _lv = int.Parse(dict_param["level"].ToString());

                User user = GameData.GetInstance.user;

                // The addExp key is indexed directly, so it must exist whenever exp is present.
                // The level before the battle is saved here, before anything later changes it.
                if(dict_param["addExp"] != null)
                {
                    _addexp = int.Parse(dict_param["addExp"].ToString());
                }

                GameData.GetInstance.userAddExp = _addexp;

                GameData.GetInstance.userbeforeLv = GameData.GetInstance.user.level;
            }

            if(dict_param.ContainsKey("grade"))
            {
                _grade = Convert.ToInt32(dict_param["grade"].ToString());
            }
            if(dict_param.ContainsKey("gradePoint"))
            {
                _gradepoint = Convert.ToInt32(dict_param["gradePoint"].ToString());
            }

            if(dict_param.ContainsKey("igp"))
            {
                _bgradeup = Convert.ToBoolean(dict_param["igp"].ToString());
            }

            if(dict_param.ContainsKey("cardidx"))
            {
                _cardidx = int.Parse(dict_param["cardidx"].ToString());
            }

            List<MissionInfo> msinfo_server = new List<MissionInfo>();

            if(list_mission != null)
            {
                // A progress value of -1 marks a mission as new, and its count is stored as 0.
                // When the server repeats a mission number, only its first entry is kept.
                foreach (Dictionary<string, object> item in list_mission)
                {
                    MissionInfo ms = new MissionInfo();

                    int missionNo = -1;
                    int count = 0;
                    int state = 0;

                    if (item.ContainsKey("m_no"))
                        missionNo = Convert.ToInt32(item["m_no"].ToString());

                    if (item.ContainsKey("prog"))
                        count = Convert.ToInt32(item["prog"].ToString());

                    if (item.ContainsKey("state"))
                        state = Convert.ToInt32(item["state"].ToString());

                    bool isnew = false;
                    if(count == -1)
                    {
                        isnew = true;
                        count = 0;
                    }

                    bool isContain = false;
                    for (int i = 0; i < msinfo_server.Count; i++)
                    {
                        if (msinfo_server[i].MissionIdx == missionNo)
                        {
                            isContain = true;
                            break;
                        }
                    }

                    if (isContain == false)
                    {
                        ms.Set(missionNo, count, state, isnew);
                        msinfo_server.Add(ms);
                    }
                }

                // Only local missions with state 0 are compared. A matching server entry with a
                // different state counts the mission as completed: it is added to
                // CompleteMissionSeqList, replaces the local entry, and is removed so it cannot
                // match again. Example: local mission 7 in state 0 and server mission 7 in state 1
                // puts 7 in the completed list. Server missions missing from the local list are
                // ignored.
                for (int i = 0; i < MissionManager.GetInstance.MissionList.Count; i++)
                {
                    if (MissionManager.GetInstance.MissionList[i].State == 0)
                    {
                        for (int j = 0; j < msinfo_server.Count; j++)
                        {
                            if (msinfo_server[j].MissionIdx == MissionManager.GetInstance.MissionList[i].MissionIdx)
                            {
                                if (msinfo_server[j].State != MissionManager.GetInstance.MissionList[i].State)
                                {
                                    MissionManager.GetInstance.CompleteMissionSeqList.Add(msinfo_server[j].MissionIdx);
                                    MissionManager.GetInstance.MissionList[i] = msinfo_server[j];
                                    msinfo_server.Remove(msinfo_server[j]);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // The result sequence is started without being awaited, so isNextDo is released one
            // frame later while the result screen is still playing. The final false argument is
            // passed to ResultActionSequence unchanged.
            bool iswin = Convert.ToBoolean(JsonParser.GetInstance.GetValueFromJsonParam(data, "iw"));
            SceneControlManager.GetInstance.battle_status = SceneControlManager.en_battle_status.resultPopup;
            StartCoroutine(BattleManager.GetInstance.resultActionCompo.ResultActionSequence(iswin, _addexp, _grade, _gradepoint, _cardidx, false));
        }
        else if (GameData.GetInstance.user.tutorial == 1)
        {
            CustomDialog custom = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"), LocalizationManager.GetInstance.GetLanguageValue("ErrorRestart"), false);
            custom.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(BattleManager.GetInstance.ResultErrorRestartGame), ButtonColorType.GRAY);
        }
        else
        {
            CustomDialog custom = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"), LocalizationManager.GetInstance.GetLanguageValue("ErrorRestart"), false);
            custom.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(BattleManager.GetInstance.MoveToLobby), ButtonColorType.GRAY);
        }

        yield return null;
        NetworkManager.GetInstance.compo_Game.isNextDo = true;
    }
    /// <summary>
    /// The opponent gave up the game: bOpForgive is set first, then EndGame is awaited with the
    /// local tamer as its argument.
    /// </summary>
    protected override IEnumerator CMDF_OpAbstentionGame(string data)
    {
        BattleManager.GetInstance.bOpForgive = true;
        yield return StartCoroutine(BattleManager.GetInstance.EndGame(BattleManager.en_tamer.myTamer));

        yield return null;
        NetworkManager.GetInstance.compo_Game.isNextDo = true;
    }
    /// <summary>
    /// t and l are handed to TurnManager as the current time and the limit. A tick never releases
    /// isNextDo.
    /// </summary>
    protected override IEnumerator CMDF_TimerTick(string data)
    {
        Dictionary<string, object> dict = Json.Deserialize(data) as Dictionary<string, object>;
        Dictionary<string, object> dict_param = dict["param"] as Dictionary<string, object>;
        int time = Convert.ToInt32(dict_param["t"].ToString());
        int limit = Convert.ToInt32(dict_param["l"].ToString());
        
        TurnManager.GetInstance.ServerTimerTick(time, limit);
        yield return null;
    }
    protected override IEnumerator CMDF_YourTurn(string data)
    {
        TurnManager.GetInstance._isReadyOpponent = true;

        yield return null;
        NetworkManager.GetInstance.compo_Game.isNextDo = true;
    }
    /// <summary>
    /// After the turn ends, the handler waits one frame before touch is unblocked and cancelQueue
    /// is reset to false, undoing what a time-over sets.
    /// </summary>
    protected override IEnumerator CMDF_EndTurn(string data)
    {
        yield return StartCoroutine(TurnManager.GetInstance.EndTurn());
        TurnManager.GetInstance._isEndPlay = true;
        BattleManager._validationFlag = true;

        yield return null;
        BattleManager.GetInstance.SetBlockTouch(false);
        BattleManager.GetInstance.cancelQueue = false;
    }
    /// <summary>
    /// On time-over, input is blocked and the end-turn button is locked at once. A card being
    /// dragged loses its movability and its arrow is hidden.
    /// </summary>
    protected override IEnumerator CMDF_TimeOver(string data)
    {
        BattleManager.GetInstance.SetBlockTouch(true);
        TurnManager.GetInstance.EndTurnButtonLock();

        if (TurnManager.GetInstance.currentMovingCard != null)
        {
            TurnManager.GetInstance.currentMovingCard.GetComponent<CardControl>()._cardMovable = false;
            BattleManager.GetInstance.creatureUtilsCompo._cardMovable = false;
            GameObject.Find("Spline").GetComponent<DrawArrowLine>().SetVisibleArrow(false);
        }

        // A selection that is still pending is cancelled and marked done, which also releases
        // whatever waits on _isSelectDone. isNextDo follows two seconds later, and only on this
        // branch.
        if (!BattleManager.GetInstance._isSelectDone)
        {
            BattleManager.GetInstance._isUseCardCancel = true;

            BattleManager.GetInstance._isSelectDone = true;
            LabelMessage.GetInstance.ShowSkillMessage(string.Empty);

            yield return new WaitForSeconds(2f);
            NetworkManager.GetInstance.compo_Game.isNextDo = true;
        }

        
        // 일부 타입의 스킬에서 유저 입력 후수신 응답으로 cancelQueue 값을 서버로 받지 않아 이벤트 처리가 진행되지 않아 프리즈 걸림 방지
        BattleManager.GetInstance.cancelQueue = true; 


        // In practice mode the handler runs the turn button's click handler itself.
        if (GameData.GameMode == GameElements.en_mode.practice)
        {
            TurnManager.GetInstance.OnClickTurnButton();
        }

        yield return null;
    }
    /// <summary>
    /// Unlike the other handlers, isNextDo is set before the coroutine's single yield. The four
    /// param fields are indexed directly, so a missing one throws.
    /// </summary>
    protected override IEnumerator CMDF_Emotion(string data)
    {
        Dictionary<string, object> dict = Json.Deserialize(data) as Dictionary<string, object>;
        Dictionary<string, object> dict_param = dict["param"] as Dictionary<string, object>;

        string talk_text = dict_param["talk_text"].ToString();
        string iconName = dict_param["iconName"].ToString();
        string voiceName = dict_param["voiceName"].ToString();
        int talkconIndex = Convert.ToInt32(dict_param["talkconIndex"].ToString());

        Talkcon.GetInstance.ReceivePacket(talk_text, iconName, voiceName, talkconIndex);

        NetworkManager.GetInstance.compo_Game.isNextDo = true;

        yield return null;
    }
    /// <summary>
    /// The lobby socket is closed in a coroutine hosted on NetworkManager, so closing does not
    /// depend on this component. The raw message becomes the battle data before StartRFD is
    /// started, and StartRFD is not awaited.
    /// </summary>
    protected override IEnumerator CMDF_LoginGame(string data)
    {
        NetworkManager.GetInstance.StartCoroutine(NetworkManager.GetInstance.compo_Lobby.SocketClose());

        BattleData.GetInstance.SetBattleData(data);

        StartCoroutine(BattleManager.GetInstance.StartRFD());

        yield return null;
    }
}
