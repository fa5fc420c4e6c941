/// <summary>
/// Packet types ("pt") of a purchase reply; each names the balance the reply carries.
/// </summary>
public enum ProtocolID
{
	SHOP_BUY_GOLD = (int)en_payType.gold,
	SHOP_BUY_DIA = (int)en_payType.diamond,
}
