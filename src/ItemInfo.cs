/// <summary>
/// Holds one shop item's data: private fields behind plain get/set properties, with no validation.
/// The default constructor sets event type, sale amount and sale price to 0 and Aid to "0". The
/// copy constructor copies only SSN, price, name, comment, both image names and pay type.
/// </summary>
public class ItemInfo
{

    #region Item Value

    int _ssn;                   //아이템 고유번호
    int _mana;
    int _price;                 //가격
    int _sale_price;            //세일가격
    int _amount;                //수량
    int _sale_amount;           //세일수량
    int _limit_level;           //구매가능한 레벨범위
    short _sale_bonus;          //세일시 추가 보상

    bool _bused;                //사용 여부
    bool b3dobj;                //3DObj의 유무

    byte _tab;                  //상점 탭 넘버
    byte _eventtype;            //이벤트 타입

    string _tid;
    string _pid;
    string _aid;                //아이템 아이디
    string _name;               //아이템 이름
    string _productId;
    string _comment;            //코멘트
    string _img_name2d;         //이미지이름 2D
    string _img_name3d;         //이미지이름 3D

    en_payType _payType;
    #endregion

    #region 생성자

    public ItemInfo()
    {
        _eventtype = 0;
        _sale_amount = 0;
        _sale_price = 0;
        _eventtype = 0;
        // Aid is assigned through its property, so a new item reports "0" rather than null.
        _Aid = "0";
    }

    /// <summary>
    /// Fields not copied here stay at their type defaults, so a copy has event type 0, sale price 0
    /// and null Aid. For example, a copied sale item is shown at its regular price by the purchase
    /// popup.
    /// </summary>
    public ItemInfo(ItemInfo _item)
    {
        this._ssn = _item._ssn;
        this._price = _item._price;
        this._name = _item._name;
        this._comment = _item._comment;
        this._Image2D = _item._Image2D;
        this._Image3D = _item._Image3D;
        this._payType = _item._payType;
    }
    #endregion


    #region Property
    public string _TID
    {
        get { return _tid; }
        set { _tid = value; }
    }
    public string _PID
    {
        get { return _pid; }
        set { _pid = value; }
    }
    public int _SSN
    {
        get { return _ssn; }
        set { _ssn = value; }
    }
    public int _Mana
    {
        get { return _mana; }
        set { _mana = value; }
    }
    /// <summary>
    /// The price is in the item's pay-type units. For cash items, the purchase popup multiplies
    /// this value by 1100 to show won.
    /// </summary>
    public int _Price
    {
        get { return _price; }
        set { _price = value; }
    }
    public int _Sale_Price
    {
        get { return _sale_price; }
        set { _sale_price = value; }
    }
    public int limit_Level
    {
        get { return _limit_level; }
        set { _limit_level = value; }
    }
    public int _Amount
    {
        get { return _amount; }
        set { _amount = value; }
    }
    public int _Sale_Amount
    {
        get { return _sale_amount; }
        set { _sale_amount = value; }
    }
    public short _Sale_Bonus
    {
        get { return _sale_bonus; }
        set { _sale_bonus = value; }
    }
    public byte _Tab
    {
        get { return _tab; }
        set { _tab = value; }
    }
    public bool _bUsed
    {
        get { return _bused; }
        set { _bused = value; }
    }
    public bool _b3DOjb
    {
        get { return b3dobj; }
        set { b3dobj = value; }
    }
    /// <summary>
    /// The purchase popup treats event type 2 as a sale, showing _Sale_Price instead of _Price.
    /// </summary>
    public byte _EventType
    {
        get { return _eventtype; }
        set { _eventtype = value; }

    }

    public string _Aid
    {
        get { return _aid; }
        set { _aid = value; }
    }
    public string _Name
    {
        get { return _name; }
        set { _name = value; }
    }
    public string _Comment
    {
        get { return _comment; }
        set { _comment = value; }
    }
    public string _Image2D
    {
        get { return _img_name2d; }
        set { _img_name2d = value; }
    }
    public string _Image3D
    {

        get { return _img_name3d; }
        set { _img_name3d = value; }
    }
    public en_payType _PayType
    {
        get { return _payType; }
        set { _payType = value; }
    }

    #endregion

}
