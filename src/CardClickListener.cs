/*
 * Toggles the shared big card info dialog when this card is released. The first release creates
 * the dialog from a prefab under DialogParent and fills it with this card and its evolution phase.
 * A later release closes it.
 */
using UnityEngine;


public class CardClickListener : MonoBehaviour {

    private void OnPress(bool isPressed)
    {
        
        
        {
            if (isPressed == true)
            {
                // Only the release acts, so the press half of a click does nothing.
                return;
            }
            else
            {
                if (BattleBoard.CardInfo == null)
                {
                    BattleBoard.CardInfo = Instantiate(Resources.Load("Prefabs/Battle/CardInfo")) as GameObject;
                    BattleBoard.CardInfo.transform.parent = GameObject.Find("DialogParent").transform;
                    StartCoroutine(BattleBoard.CardInfo.GetComponent<Control_BigCardInfo>().Setdata(
                        this.GetComponent<Card>(), this.GetComponent<Card>().evolutionPhase));
                }
                else
                {
                    BattleBoard.CardInfo.GetComponent<Control_BigCardInfo>().OnButtonClose();
                }
            }
        }
    }
}
