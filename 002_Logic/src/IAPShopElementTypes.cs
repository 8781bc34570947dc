/// <summary>
/// Kinds of in-app purchase: coins, the coin multiplier, or a set.
/// </summary>
public enum IAPShopElementTypes
{
	Coins,
	CoinMultiplier,
	Set
}
