using UnityEngine;
using System.Collections;

public class TipControl : MonoBehaviour
{
	#region Variables.
	readonly int TIP_WIDTH = 1024;

	public UITexture textureTip = null;				// 화면에 표시할 텍스쳐
	public UITexture textureTipSide = null;			// 화면 옆으로 이동시킬 텍스쳐
	public UISprite buttonClose = null;				// 닫기 버튼

	public UILabel title = null;					// 제목

	private string[] tip_NameArr = null;			// 텍스쳐 이름 배열
	private string[] tip_enNameArr = null;			// 영문 텍스쳐
	private string[] tip_krNameArr = null;			// 국문 텍스쳐
	private string[] tipTitleArr = null;			// 제목

	private int tipIndex = 0;						// 텍스쳐 인덱스
	private bool clickable = false;					// 텍스쳐 전환 여부

	public UITexture[] textureTipArr = null;		// 텍스쳐 배열
	#endregion

	#region Private function.
	private void Awake()
	{
		// 텍스쳐 이름 배열
		this.tip_krNameArr = new string[] {
			"tip1_kr",
			"tip2_kr",
			"tip3_kr",
			"tip4_kr",
			"tip5_kr",
			"tip6_kr",
			"tip7_kr",
			"tip8_kr",
		};

		this.tip_enNameArr = new string[] {
			"tip1_en",
			"tip2_en",
			"tip3_en",
			"tip4_en",
			"tip5_en",
			"tip6_en",
			"tip7_en",
			"tip8_en",
		};

		// 언어에 따른 텍스쳐 설정
		if (Singleton<GameData>.GetInstance._languageEnum == GameElements.en_language.Korean)
		{
			this.tip_NameArr = this.tip_krNameArr;
		}
		else if (Singleton<GameData>.GetInstance._languageEnum == GameElements.en_language.English)
		{
			this.tip_NameArr = this.tip_enNameArr;
		}


		// 제목 배열
		this.tipTitleArr = new string[] {
			Singleton<LocalizationManager>.GetInstance.GetLanguageValue("CardInfo"),
			Singleton<LocalizationManager>.GetInstance.GetLanguageValue("CardType"),
			Singleton<LocalizationManager>.GetInstance.GetLanguageValue("CardResistance"),
			Singleton<LocalizationManager>.GetInstance.GetLanguageValue("CardUse"),
			Singleton<LocalizationManager>.GetInstance.GetLanguageValue("CardReturn"),
			Singleton<LocalizationManager>.GetInstance.GetLanguageValue("HowToAttack"),
			Singleton<LocalizationManager>.GetInstance.GetLanguageValue("TamerSkill"),
			Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Evolution")
            };


		// 초기화
		this.tipIndex = 0;
		this.clickable = true;

		StartCoroutine(this.FirstSetTexture());
	}

	IEnumerator FirstSetTexture()
	{
		// 텍스쳐 설정
		yield return null;

		// Textures load one after another, and tip 0 is centered only after all of them finish.
		// tip_NameArr needs at least as many entries as textureTipArr.
		for (int i = 0; i < this.textureTipArr.Length; ++i)
		{
			yield return StartCoroutine(Singleton<AssetManager>.GetInstance.SetTipBGTexture(this.tip_NameArr[i], this.textureTipArr[i]));
		}

		// 텍스쳐 설정
		StartCoroutine(this.SetCenterTexture(0));
	}
	#endregion

	#region Action function.
	/// <summary>
	/// 이전 텍스쳐 버튼 클릭 시
	/// </summary>
	public void OnClickLeftButton()
	{
		// Cleared here and set again only by EndSlideAnim when a tween finishes, so clicks during
		// a slide are ignored.
		if (this.clickable == false)
		{
			return;
		}

		this.clickable = false;

		StartCoroutine(this.StartSetTexture(this.tipIndex, this.tipIndex - 1, Vector3.left * TIP_WIDTH));
	}


	/// <summary>
	/// 다음 텍스쳐 버튼 클릭 시
	/// </summary>
	public void OnClickRightButton()
	{
		if (this.clickable == false)
		{
			return;
		}

		this.clickable = false;

		StartCoroutine(this.StartSetTexture(this.tipIndex, this.tipIndex + 1, Vector3.right * TIP_WIDTH));
	}


	/// <summary>
	/// 텍스쳐 설정 시작
	/// </summary>
	/// <param name="centerIndex">중앙에 위치할 이미지</param>
	/// <param name="nextIndex">사이드에 위치할 이미지</param>
	/// <param name="nextTipPos">텍스쳐가 위치할 정가운데 좌표</param>
	IEnumerator StartSetTexture(int centerIndex, int nextIndex, Vector3 nextTipPos)
	{
		// 텍스쳐 인덱스 확인
		if (centerIndex < 0)
		{
			// Indices wrap at both ends: with 8 names, -1 becomes 7 and 8 becomes 0. The wrapped
			// value also indexes textureTipArr and tipTitleArr, so all three need the same length.
			centerIndex = this.tip_NameArr.Length - 1;
		}
		else if (centerIndex >= this.tip_NameArr.Length)
		{
			centerIndex = 0;
		}

		if (nextIndex < 0)
		{
			nextIndex = this.tip_NameArr.Length - 1;
		}
		else if (nextIndex >= this.tip_NameArr.Length)
		{
			nextIndex = 0;
		}


		// 인덱스 저장
		this.tipIndex = nextIndex;


		// 텍스쳐 설정
		yield return StartCoroutine(this.SetCenterTexture(centerIndex));
		// The center is reset to the current tip first, so the side tip slides in from a known
		// layout.
		yield return StartCoroutine(this.SetSideTexture(nextIndex, nextTipPos));
	}


	/// <summary>
	/// 중앙 존재할 텍스쳐를 설정
	/// </summary>
	/// <param name="_tipIndex">텍스쳐 인덱스</param>
	IEnumerator SetCenterTexture(int _tipIndex)
	{
		this.title.text = this.tipTitleArr[_tipIndex];

		// 중앙에 텍스쳐를 설정
		this.textureTip.transform.localPosition = Vector3.zero;
		// The position reset undoes the offset left by the previous slide. The texture is copied
		// from the preloaded array.
		this.textureTip.mainTexture = this.textureTipArr[_tipIndex].mainTexture;

		yield return null;
	}


	/// <summary>
	/// 사이드에 존재할 텍스쳐를 설정
	/// </summary>
	/// <param name="_tipIndex">텍스쳐 인덱스</param>
	/// <param name="_position">텍스쳐 위치</param>
	IEnumerator SetSideTexture(int _tipIndex, Vector3 _position)
	{
		// This overwrites the center title, so the incoming tip's title shows for the whole slide.
		this.title.text = this.tipTitleArr[_tipIndex];

		this.textureTipSide.transform.localPosition = _position;
		this.textureTipSide.mainTexture = this.textureTipArr[_tipIndex].mainTexture;

		yield return null;

		this.textureTipSide.width = this.textureTip.width;
		this.textureTipSide.height = this.textureTip.height;


		// 이동
		this.SlideAnim(this.textureTip.gameObject, _position * -1);
		this.SlideAnim(this.textureTipSide.gameObject, Vector3.zero);
	}
	#endregion

	#region Tween function.
	/// <summary>
	/// 슬라이드 이미지들을 바꾸는 함수 
	/// </summary>
	/// <param name="slideObj">바꿀 오브젝트</param>
	/// <param name="_position">텍스쳐 위치</param>
	void SlideAnim(GameObject slideObj, Vector3 _position)
	{
		// Both tweens of a slide call EndSlideAnim when they finish, and the first one to finish
		// re-enables clicks.
		iTween.MoveTo(slideObj,
			iTween.Hash("position", _position, "time", 0.5f, "islocal", true, "oncomplete", "EndSlideAnim", "oncompletetarget", this.gameObject)
		);
	}

	/// <summary>
	/// 슬라이드 이미지들을 바꾸는 함수가 멈췄을 떄 
	/// </summary>
	void EndSlideAnim()
	{
		this.clickable = true;
	}
	#endregion

	#region Extra function.
	/// <summary>
	/// 튜토리얼 튜토가 끝났을 때 닫기버튼 활성화
	/// </summary>
	public void ShowColseButton()
	{
		this.buttonClose.gameObject.SetActive(true);

		// The button is activated and the whole panel is kept visible, so the button shows at once.
		this.gameObject.SetActive(true);
	}


	/// <summary>
	/// 닫기 버튼 클릭 시
	/// </summary>
	public void OnClickCloseButton()
	{
		this.gameObject.SetActive(false);
	}
	#endregion
}
