using System.Collections.Generic;

/// <summary>
/// Holds plug-ins of one kind by key; one of them is the active one.
/// </summary>
public abstract class ExchangeablePluginMgr<TKey, TPlugin>
{
	private readonly Dictionary<TKey, TPlugin> m_plugins = new Dictionary<TKey, TPlugin>();
	private TKey m_activeKey;

	/// <summary>
	/// Registers the plug-ins and picks the active one.
	/// </summary>
	public abstract void Init();

	protected void Register(TKey key, TPlugin plugin)
	{
		m_plugins[key] = plugin;
	}

	public void SetActivePlugin(TKey key)
	{
		m_activeKey = key;
	}

	public TPlugin GetActivePlugin()
	{
		return m_plugins[m_activeKey];
	}
}
