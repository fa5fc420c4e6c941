/*
 * Holds a fixed pool of CopyCard objects, shows a free one over a given card and finds it again by
 * originCard to hide it.
 */
using UnityEngine;

public class CopyCardGroup : MonoBehaviour 
{
	public CopyCard[] _copyGroup;
	//-----------------------------------------------------------------------------------------------------
	public void EnableCopyCard(Card card)
	{
		// Falls back to the first copy when every copy is visible, overwriting it; the array must
		// not be empty.
		CopyCard copyCard = _copyGroup[0];
		
		for(int i=0 ; i<_copyGroup.Length ; i++)
		{
			if(!_copyGroup[i].GetVisibleCopyCard())
			{
				copyCard = _copyGroup[i];
				break;
			}
		}
		// With an empty input queue all copies are hidden first, then the chosen one is refilled
		// and shown.
		CheckCopyCard();
		copyCard.SetCopyCardData(card);
		copyCard.SetPosition(card.transform.position);
		copyCard.SetVisibleCopyCard(true);
	}
	public void DisableCopyCard(GameObject card)
	{
		for(int i=0; i<_copyGroup.Length; i++)
		{
			if(_copyGroup[i].originCard == card)
			{
				_copyGroup[i].SetVisibleCopyCard(false);
				break;
			}
		}
	}

	public void DisableAllCopyCard()
	{
		for(int i=0 ; i<_copyGroup.Length ; i++)
		{
			_copyGroup[i].SetVisibleCopyCard(false);
		}
	}
	
	void CheckCopyCard()
	{
		if(Singleton<BattleManager>.GetInstance.cardUtilsCompo._inputQueue.Count == 0)
		{
			DisableAllCopyCard();
		}
	}
}
