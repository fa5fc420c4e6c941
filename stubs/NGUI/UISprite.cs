// Stand-in for NGUI's UISprite: a widget naming a sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName;
	[SerializeField] float mFillAmount = 1f;
	UIAtlas mAtlas;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}
