using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the collectables ("note", "double_note", "coin", "firefly") through ItemDestroyManager:
/// along a spline above the ground, over its power plants and over the leaves, with the zone's
/// chances (percent).
/// </summary>
public static class CreateCollectableItems
{
	// Spline parameter between two items along a spline; every FireFlySlot-th item may be a firefly.
	private const float ItemStep = 0.025f;
	private const int FireFlySlot = 8;

	private const float HeightAboveGround = 30.0f;
	private const float HeightAbovePowerPlant = 120.0f;
	private const float HeightAboveLeaf = 30.0f;

	public static void CreateOnSpline(RageSpline spline, List<InteractiveObjectContainer> interactiveObjects, ZoneCreationBalancingData zoneData, int nextWaterIn)
	{
		// A water spline, or the hill rising out of it, is the hard part.
		int fireFlyChance = nextWaterIn <= 0 ? zoneData.FireFlyChanceHard : zoneData.FireFlyChanceEasy;

		int slot = 0;
		for (float t = ItemStep; t < 1.0f; t += ItemStep)
		{
			Vector3 pos = spline.GetPosition(t) + spline.transform.position + new Vector3(0, HeightAboveGround, 0);
			slot++;

			if (slot % FireFlySlot == 0 && Chance(fireFlyChance))
			{
				ItemDestroyManager.Instance.AddObject(pos, "firefly");
			}
			else
			{
				ItemDestroyManager.Instance.AddObject(pos, PickNoteOrCoin(zoneData));
			}
		}

		foreach (InteractiveObjectContainer obj in interactiveObjects)
		{
			bool powerPlant = obj.m_type == InteractiveObjectTypes.ConeFlower || obj.m_type == InteractiveObjectTypes.BerryBush || obj.m_type == InteractiveObjectTypes.CurlyStaff;
			if (powerPlant && Chance(zoneData.FireFlyChancePowerPlant))
			{
				ItemDestroyManager.Instance.AddObject(obj.m_pos + new Vector3(0, HeightAbovePowerPlant, 0), "firefly");
			}
		}
	}

	/// <summary>
	/// Notes or coins over each leaf; the last position (past the leaves) may hold a firefly.
	/// </summary>
	public static void CreateCollectableItemsForLeafs(List<Vector3> positions, ZoneCreationBalancingData zoneData, RageSpline spline)
	{
		int fireFlyChance = CreateLandscapeManager.Instance != null && CreateLandscapeManager.Instance.IsWaterSpline(spline) ? zoneData.FireFlyChanceHard : zoneData.FireFlyChanceEasy;

		for (int i = 0; i < positions.Count; i++)
		{
			Vector3 pos = positions[i] + new Vector3(0, HeightAboveLeaf, 0);

			if (i == positions.Count - 1 && Chance(fireFlyChance))
			{
				ItemDestroyManager.Instance.AddObject(pos, "firefly");
			}
			else
			{
				ItemDestroyManager.Instance.AddObject(pos, PickNoteOrCoin(zoneData));
			}
		}
	}

	private static string PickNoteOrCoin(ZoneCreationBalancingData zoneData)
	{
		int coinChance = ClientInfo.Player.CurrentStage.CurrentMode == GameModeTypes.Fever ? zoneData.CoinChanceFeverEasy : zoneData.CoinChanceNormalEasy;

		if (Chance(coinChance))
			return "coin";
		if (Chance(zoneData.DoubleNoteChanceEasy))
			return "double_note";
		return "note";
	}

	private static bool Chance(int percent)
	{
		return Random.Range(0, 100) < percent;
	}
}
