/*
 * Fills and updates the grid of protector items for one deck. InitializedProtector parses the
 * comma-separated on-sale protector numbers and the per-deck protector list into integer lists,
 * and takes the edited deck's entry as the current protector. On first use it instantiates one
 * item per on-sale protector plus one extra; otherwise it re-initializes the existing grid
 * children in place. SetProtectoridx, called from an item's use button, stores the choice for the
 * edited deck and refreshes every child. InitializedProtector must run first, since it sets the
 * edited deck index.
 */
using UnityEngine; 
using System.Collections.Generic;

public class Control_ProtectScene : MonoBehaviour 
{
	public UIGrid pGrid;
	public List<int> ListPurchaseProtector = new List<int>();
	public List<int> ListEachDeck = new List<int>();
	int user_Protector;
	int _EditDeck;

	string _purchaseProtectorList;//판매중인 프로텍터
	string _eachDeckProtectorList;// 각각의 덱에 설정된 프로텍터
	bool isNew;

	void Awake() {
		// -1 means no deck is being edited until InitializedProtector sets one.
		_EditDeck = -1;
		isNew = true;
		_purchaseProtectorList = "3001,3002,3003,3004,3005,3006";
	}

	public void InitializedProtector(int _deck , bool _isNew) {
		isNew = _isNew;
		_EditDeck = _deck;
		ListPurchaseProtector.Clear ();
		ListEachDeck.Clear ();

		string[] s1 = _purchaseProtectorList.Split(','); //판매중인 프로텍터
		// Convert.ToInt32 throws on any non-numeric entry, so both strings must be plain numbers
		// joined by commas.
		string[] s2 = _eachDeckProtectorList.Split(','); // 각각의 덱에 설정된 프로텍터

		for (int i = 0; i < s1.Length; i++) {
			ListPurchaseProtector.Add (System.Convert.ToInt32 (s1 [i]));
		}

		for (int j = 0; j < s2.Length; j++) {
			ListEachDeck.Add (System.Convert.ToInt32 (s2 [j]));
		}
		// _deck must be a valid index into the per-deck list, or this throws
		// ArgumentOutOfRangeException.
		user_Protector = ListEachDeck[_deck];


		if (isNew) {
			for (int j = 0; j < ListPurchaseProtector.Count; j++) {

				bool tmp = false;
				// An item is marked when any deck uses that protector, not only the edited deck.
				if (ListEachDeck.Contains (ListPurchaseProtector [j])) { //프로텍터 리스트에 만약 들어있다면 체크박스 on
					tmp = true;
				}
				CreateProtectorItem (System.Convert.ToInt32 (ListPurchaseProtector [j]),tmp );
			}
			// The extra item's number is the count of on-sale protectors, for example 6 with the
			// six default entries.
			CreateProtectorItem (ListPurchaseProtector.Count,false);
		} else {


			// The reuse path skips the last child, which is the extra item created above, and
			// reads the on-sale list by the same index.
			for (int i = 0; i < pGrid.transform.childCount - 1; i++) {
				bool tmp = false;
				if (ListEachDeck.Contains (ListPurchaseProtector [i])) {//프로텍터 리스트에 만약 들어있다면 체크박스 on
					tmp = true;
				}
				
				pGrid.transform.GetChild (i).GetComponent<Control_ProtectorItem> ().
				InitializeInfo (System.Convert.ToInt32 (ListPurchaseProtector [i]), tmp ,user_Protector);
			}
	}
	}

	void CreateProtectorItem(int _protectnum, bool _isused)  {
		GameObject obj = Instantiate(Resources.Load("Prefabs/CardDeck/ProtectorItem"), Vector3.zero, Quaternion.identity) as GameObject;
				
		obj.GetComponent<Control_ProtectorItem>().InitializeInfo(_protectnum, _isused , user_Protector);
		obj.transform.parent = pGrid.transform;
		obj.transform.localScale = pGrid.transform.localScale;
		// The number prefix gives each clone a distinct name, such as 3001ProtectorItem(Clone).
		obj.name = _protectnum + obj.name;
	}

	public void SetProtectoridx(int _protectoridx) {
		user_Protector = _protectoridx;
		ListEachDeck[_EditDeck] = _protectoridx;

		for (int i = 0; i <pGrid.transform.childCount ; i++) {
			bool tmp = false;
			
			// Number 0 is never marked, even when a deck uses it.
			if (ListEachDeck.Contains (pGrid.transform.GetChild (i).GetComponent<Control_ProtectorItem> ().ProtectorNumber) &&
				pGrid.transform.GetChild (i).GetComponent<Control_ProtectorItem> ().ProtectorNumber !=0) { //덱에 착용중이면 착용 불가능 처리.0(사용 안함)은 제외.
				tmp = true;
			}
			pGrid.transform.GetChild (i).GetComponent<Control_ProtectorItem> ().
						RefreshUI (tmp, _protectoridx);
		}
	}
	public bool isEnableDeck() {
		return true;
	}
}
