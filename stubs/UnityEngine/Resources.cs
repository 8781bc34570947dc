// Stand-in for the engine's Resources: nothing is loaded from disk here, so unloading has nothing to do.
namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>Returns an operation that is already done.</summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { m_Done = true };
		}
	}
}
