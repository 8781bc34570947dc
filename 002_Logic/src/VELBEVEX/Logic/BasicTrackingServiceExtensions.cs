/*
 * Adds name lookups to lists of TrackData. GetByKey returns the first entry whose Name matches, or
 * null, and ContainsKey tests that result.
 */
using System.Collections.Generic;
using System.Linq;
using VELBEVEX.DataModels;
using UnityEngine;

namespace VELBEVEX.Logic
{
	public static class BasicTrackingServiceExtensions
	{
		public static bool ContainsKey(this List<TrackData> list, string key)
		{
			return list.GetByKey(key) != null;
		}

		public static TrackData GetByKey(this List<TrackData> list, string key)
		{
			return list.FirstOrDefault(t => t.Name == key);
		}
	}
}
