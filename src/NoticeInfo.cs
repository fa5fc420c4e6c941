/// <summary>
/// Holds one row of the notice list: a title-row flag, a title, an image URL, a link URL and a byte
/// "new" mark, each behind a plain get/set property with its own backing field.
/// </summary>
public class NoticeInfo
{
	private bool _btitleSlot;
	private string _title;
	private string _img_url;
	private string _connect_url;
	private byte _bnew;
	public byte _bNew
	{
		get
		{
			return this._bnew;
		}
		set
		{
			this._bnew = value;
		}
	}
	public bool _bTitleSlot
	{
		get
		{
			return this._btitleSlot;
		}
		set
		{
			this._btitleSlot = value;
		}
	}
	public string _Title
	{
		get
		{
			return this._title;
		}
		set
		{
			this._title = value;
		}
	}
	public string _img_Url
	{
		get
		{
			return this._img_url;
		}
		set
		{
			this._img_url = value;
		}
	}
	public string _connect_Url
	{
		get
		{
			return this._connect_url;
		}
		set
		{
			this._connect_url = value;
		}
	}
}
