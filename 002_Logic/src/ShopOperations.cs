/*
 * Handles coin-shop purchases for the current player: a price check through PlayerOperations, a
 * coin deduction, then delivery by item type.
 */
using System;
using UnityEngine;
using LH.GameData;
using LH.DataModels;

public static class ShopOperations
{
    /// <summary>
    /// Deducts CoinsCost, which saves the profile, before delivering the item. Placeables go to the
    /// current stage, and clothes go to BoughtCostumes only when that list exists. Other types are
    /// paid for with nothing added. Returns false with an error log when coins fall short.
    /// </summary>
    public static bool BuyObject(PlayerGameData player, CoinShopBalancingData item)
    {
        if (CanBuyObject(player, item))
        {
            PlayerOperations.AdjustCoins(player.BaseData, -item.CoinsCost, "bought " +item.NameId);
			
            switch (item.Type)
            {
                case CoinShopElementTypes.Placeable:
                    {
                        StageOperations.AddBoughtPlaceable(player.CurrentStage, item.NameId);
                    }
                    break;
				case CoinShopElementTypes.Clothes:
					{
						if (player.BaseData.BoughtCostumes != null) {
							player.BaseData.BoughtCostumes.Add(item.NameId);
						}
					}
					break;
            }
            
            Debug.Log("Bought " + item.NameId);
            return true;
        }

        Debug.LogError("BuyObject: Not Enough Coins for " + item.NameId);
        return false;

    }

    internal static bool CanBuyObject(PlayerGameData player, CoinShopBalancingData item)
    {
        return PlayerOperations.HasEnoughCoins(player.BaseData, item.CoinsCost);
    }

    internal static bool CanBuyObject(PlayerGameData player, int price)
    {
        return PlayerOperations.HasEnoughCoins(player.BaseData, price);
    }
}
