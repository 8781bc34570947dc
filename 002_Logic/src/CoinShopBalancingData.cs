/*
 * Holds one coin shop entry: its id, coin price and category.
 */
using System;
 
public class CoinShopBalancingData
{
    public CoinShopBalancingData()
    {
    }
 
    public string NameId { get; set; }
 
    public int CoinsCost { get; set; }
 
    public CoinShopElementTypes Type { get; set; }
}
