/// <summary>
/// Kinds of coin-shop entries: placeables, clothes, and everything else.
/// </summary>
public enum CoinShopElementTypes
{
	Placeable,
	Clothes,
	Other
}
