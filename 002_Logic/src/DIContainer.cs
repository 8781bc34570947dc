/*
 * Hands out shared service implementations. Each getter creates its implementation on the first
 * call, stores it in a static field and returns that same object afterwards. The ChartBoost,
 * purchase and Appirater services are always the Android implementations, and analytics uses
 * AnalyticsPluginMgr behind the generic manager type.
 */
using MeldeTroLib.Text;
using UnityEngine;



public class DIContainer
{
	#region required

	/// <summary>
	/// These are static fields, so all callers share one instance per service for the program's
	/// lifetime; nothing here resets them.
	/// </summary>
	private static IStorageService m_storageService;
	private static IStringSerializer m_stringSerializer;
	private static GameCenterWrapper m_gameCenterWrapper;
	private static IChartBoostWrapper m_chartboostWrapper;
	private static IPurchaseSystemWrapper m_purchaseSystemWrapper;
	private static ExchangeablePluginMgr<AvailableAnalyticsPlugins, IAnalyticsSystem> m_analyticsPluginMgr;

	private static IAppiraterWrapper m_appirater;

	#endregion

	#region IChBGLib
	internal static IStorageService GetPlayerPrefsService()
	{
		#region

		if (m_storageService == null)
		{
			m_storageService = new StorageUnityImpl();
		}

		return m_storageService;

		#endregion
	}

	internal static IStringSerializer GetStringSerializer()
	{
		#region

		if (m_stringSerializer == null)
		{
			m_stringSerializer = new StringSerializerMonoTouchImpl();
		}

		return m_stringSerializer;

		#endregion
	}

	internal static GameCenterWrapper GetGameCenterWrapper()
	{
		#region

		if (m_gameCenterWrapper == null)
		{
			m_gameCenterWrapper = new GameCenterWrapper();
		}

		return m_gameCenterWrapper;

		#endregion
	}

    public static IChartBoostWrapper GetChartBoostWrapper()
    {
        #region

        if (m_chartboostWrapper == null)
        {
            m_chartboostWrapper = new ChartBoostWrapperAndroidImpl();
        }

        return m_chartboostWrapper;

        #endregion
    }

    public static IPurchaseSystemWrapper GetPurchaseSystemWrapper()
	{
		#region

		if (m_purchaseSystemWrapper == null)
		{
			m_purchaseSystemWrapper = new PurchaseSystemImplAndroid();
		}

		return m_purchaseSystemWrapper;

		#endregion
	}

	internal static ExchangeablePluginMgr<AvailableAnalyticsPlugins, IAnalyticsSystem> GetAnalyticsPluginMgr()
	{
		#region

		// The field has the generic manager type, so callers see AnalyticsPluginMgr only through
		// ExchangeablePluginMgr.
		if(m_analyticsPluginMgr == null)
		{
			m_analyticsPluginMgr = new AnalyticsPluginMgr();
		}

		return m_analyticsPluginMgr;
		
		#endregion


	}

	public static IAppiraterWrapper GetAppirater()
	{
		#region

		if (m_appirater == null)
		{
			m_appirater = new AppiraterWrapperAndroidImpl();
		}

		return m_appirater;

		#endregion
	}
    #endregion
}
