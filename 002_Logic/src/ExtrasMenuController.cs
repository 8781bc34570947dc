/*
 * Drives the menu shown before a stage, where the player marks magic seeds to buy and picks a
 * level. Toggling a seed only marks it. Coins are charged in StartStageButton_Clicked, which adds
 * up the costs of the marked seeds and then either buys them all or shows a buy-coins pop-up and
 * calls OnClick on each marked seed's button. Level 2 can be chosen only when the player's bought
 * levels contain "china", and its price label comes from the store product list, refreshed on wake
 * and on each Prepare. Prepare clears every seed mark on entry; a seed's info text hides after a
 * timer, on a click on it, or on another selection.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MeldeTroLib.Text;
using VELBEVEX.Utils;

[System.Serializable]
public class MagicSeedsBlind {
	public string ItemName;
	public UIInputTrigger Button;
	public UILabel Cost;
	public Animation AnimationRoot;
	public UISprite BuyedSprite;
	[HideInInspector]
	public bool buyed = false;
}

[Serializable]
public class LevelSelectBlind {
	public UIInputTrigger Button;
    public GameObject BuyedSprite;
    public GameObject Price;
	public UILabel PriceLabel;
	[HideInInspector]
	public bool buyed = false;
}

public class ExtrasMenuController : GUIStateBase
{
	public UIInputTrigger			BackButton;
	public UIInputTrigger			StartStageButton;
	public UIInputTrigger			HelpButton;
	public Animation				MagicSeedInfoAnimation;
    public HoppyCoinDisplay         m_coinDisplay;
	/// <summary>
	/// Slots 0 to 2 are indexed directly in Awake, StartStageButton_Clicked and OnDestroy, so the
	/// list needs at least three entries.
	/// </summary>
	public List<MagicSeedsBlind>	MagicSeedBlinds = new List<MagicSeedsBlind>();
	/// <summary>
	/// Slot 0 is level 1 and slot 1 is level 2, so the list needs at least two entries.
	/// </summary>
	public List<LevelSelectBlind>	LevelSelectionBlinds = new List<LevelSelectBlind>();
	public UILabel					LabelMagicSeedsName;
	public UILabel					LabelMagicSeedsDesc;
	public UIInputTrigger			InfoTextCollider;


	/// <summary>
	/// Seconds a seed's info text stays up before InfoTextFadeOutBuffer hides it.
	/// </summary>
	private float m_infoTextDuration = 4.0f;
	private bool infoTextActive = false;
	/// <summary>
	/// Raised by one each time a hide timer starts; each timer keeps the value it got, so only the
	/// newest one can still match.
	/// </summary>
	private int infoTextTimers = 0;
	private int sumOfCoinsSpend = 0;

	void Awake()
	{
		transform.parent = CoreUIMgr.Instance.transform;
		
		// Removing each handler before adding it keeps it from being subscribed twice if Awake
		// runs again on the same triggers.
		BackButton.Clicked -= BackButton_Clicked;
		BackButton.Clicked += BackButton_Clicked;
		
		StartStageButton.Clicked -= StartStageButton_Clicked;
		StartStageButton.Clicked += StartStageButton_Clicked;
		
		HelpButton.Clicked -= HelpButton_Clicked;
		HelpButton.Clicked += HelpButton_Clicked;
		
		// Cost labels are filled once here from balancing data, not refreshed on later entries.
		foreach(MagicSeedsBlind blind in MagicSeedBlinds) 
		{
			blind.Cost.text = GetObjectCostText(blind.ItemName);
		}
		
		LevelSelectionBlinds[0].Button.Clicked -= Level1Clicked;
		LevelSelectionBlinds[0].Button.Clicked += Level1Clicked;

		LevelSelectionBlinds[1].Button.Clicked -= Level2Clicked;
		LevelSelectionBlinds[1].Button.Clicked += Level2Clicked;

		MagicSeedBlinds[0].Button.Clicked -= Seed1Clicked;
		MagicSeedBlinds[0].Button.Clicked += Seed1Clicked;
		
		MagicSeedBlinds[1].Button.Clicked -= Seed2Clicked;
		MagicSeedBlinds[1].Button.Clicked += Seed2Clicked;
		
		MagicSeedBlinds[2].Button.Clicked -= Seed3Clicked;
		MagicSeedBlinds[2].Button.Clicked += Seed3Clicked;
		
		InfoTextCollider.Clicked -= InfoTextCollider_Clicked;
		InfoTextCollider.Clicked += InfoTextCollider_Clicked;

        PurchaseSystemManager.ProductListRefreshed -= ProductListRefreshed;
        PurchaseSystemManager.ProductListRefreshed += ProductListRefreshed;

        // When RefreshProductList returns false, the handler runs at once instead of waiting for
        // the event, so the price label still gets filled.
        if (!PurchaseSystemManager.RefreshProductList())
        {
            ProductListRefreshed();
        }
	}
	
	/// <summary>
	/// Charges every marked seed at once. For example, two marked seeds costing 100 and 250 need
	/// 350 coins. If the player can't afford the total, nothing is charged, a pop-up with its
	/// confirm button offers coins, and the stage does not start.
	/// </summary>
	private void StartStageButton_Clicked()
	{
		if(!ShopOperations.CanBuyObject(ClientInfo.Player, GetComulatedPrice())) 
		{
			string message = LocaHelper.Tr("want_to_buy_coins_msg");
			CoreUIMgr.Instance.m_ToasterController.ShowPopUp(message, true);
			// Only the first three slots are checked, the same slots that have click handlers.
			for(int i=0; i<3; i++) {
				if(MagicSeedBlinds[i].buyed) 
				{
					MagicSeedBlinds[i].Button.OnClick();
				}
			}
			return;
		}

        // Each marked seed is bought on its own, with its own balancing data.
        foreach (MagicSeedsBlind blind in MagicSeedBlinds) 
        {
			if(blind.buyed) 
			{
	            CoinShopBalancingData data = CoinShopBalancingDataProvider.GetBalancingData(blind.ItemName);
	            ShopOperations.BuyObject(ClientInfo.Player, data);
			}
        }       

           
        TaskOperations.ResetNotCompletedTrigger(ClientInfo.Player.BaseData.CurrentTask);
        DIContainer.GetChartBoostWrapper().ShowInterstitialWithLocation("GameStart");
        // Until the tutorial has been played, the help menu opens with both entry flags cleared,
        // so it shows its Play button and starts the stage from there.
        if (!ClientInfo.Player.BaseData.PlayedTutorial)
        {
            CoreUIMgr.Instance.enteredHelpViaOptions = false;
            CoreUIMgr.Instance.enteredHelpViaHelp = false;
            CoreUIMgr.Instance.EnterState("Menu_Help");
        }
        else
        {
            CoreUIMgr.Instance.LeaveState();
            StartCoroutine(CoreStateMgr.Instance.StartStage());
        }
	}
	
	private void HelpButton_Clicked()
	{
		Debug.Log("Help Button clicked");
		CoreUIMgr.Instance.enteredHelpViaOptions = false;
		CoreUIMgr.Instance.enteredHelpViaHelp = true;
		
       	CoreUIMgr.Instance.EnterState("Menu_Help");
	}
	
	private void BackButton_Clicked()
	{
		CoreUIMgr.Instance.EnterState("Menu_Main");
	}
	
	private void Level1Clicked()
	{
		InfoTextFadeOut();
		// m_LevelSelected is 1-based; Prepare maps it to slot index m_LevelSelected - 1.
		CoreStateMgr.Instance.m_LevelSelected = 1;
        LevelSelectionBlinds[0].BuyedSprite.SetActiveRecursively(true);
        LevelSelectionBlinds[1].BuyedSprite.SetActiveRecursively(false);
	}

	private void Level2Clicked()
	{
		InfoTextFadeOut();
		// A null BoughtLevel counts as not bought, so the selection stays and a pop-up with a
		// confirm button is shown.
		if(ClientInfo.Player.BaseData.BoughtLevel != null &&  ClientInfo.Player.BaseData.BoughtLevel.Contains("china")) {
			CoreStateMgr.Instance.m_LevelSelected = 2;
	        LevelSelectionBlinds[0].BuyedSprite.SetActiveRecursively(false);
	        LevelSelectionBlinds[1].BuyedSprite.SetActiveRecursively(true);
		}
		else 
		{
			string message = LocaHelper.Tr("not_bought_yet_msg");
			CoreUIMgr.Instance.m_ToasterController.ShowPopUp(message, true);
		}
	}

	/// <summary>
	/// ButtonMagicSeed_Clicked flips buyed first, so the info animation plays only when this click
	/// has just marked the seed; Seed2Clicked and Seed3Clicked differ only in slot and animation
	/// side.
	/// </summary>
	private void Seed1Clicked() 
	{
		ButtonMagicSeed_Clicked(MagicSeedBlinds[0]);
		if(MagicSeedBlinds[0].buyed) {
			MagicSeedInfoAnimation.Rewind();
			MagicSeedInfoAnimation.Play("MagicSeedInfo_Left");
			infoTextActive = true;
			StartCoroutine(InfoTextFadeOutBuffer());
		}
	}
	
	private void Seed2Clicked() 
	{
		ButtonMagicSeed_Clicked(MagicSeedBlinds[1]);
        if (MagicSeedBlinds[1].buyed)
        {
			MagicSeedInfoAnimation.Rewind();
			MagicSeedInfoAnimation.Play("MagicSeedInfo_Center");
			infoTextActive = true;
			StartCoroutine(InfoTextFadeOutBuffer());
		}
	}
	
	private void Seed3Clicked() 
	{
		ButtonMagicSeed_Clicked(MagicSeedBlinds[2]);
		if(MagicSeedBlinds[2].buyed) {
			MagicSeedInfoAnimation.Rewind();
			MagicSeedInfoAnimation.Play("MagicSeedInfo_Right");
			infoTextActive = true;
			StartCoroutine(InfoTextFadeOutBuffer());
		}
	}
	
	/// <summary>
	/// Clicks at 0 s and 2 s start timers 1 and 2; at 4 s timer 1 finds infoTextTimers at 2 and
	/// does nothing, and at 6 s timer 2 hides the text.
	/// </summary>
	private IEnumerator InfoTextFadeOutBuffer() {
		int timer = ++infoTextTimers;
		yield return new WaitForSeconds(m_infoTextDuration);
		// An older timer may still fire after a newer click; only the newest one hides the text, and
		// only if it is still showing.
		if(infoTextActive && timer == infoTextTimers) {
			InfoTextFadeOut();
		}
	}
	
	/// <summary>
	/// Plays the leave clip even when no info text is showing, and clears the flag that pending
	/// timers check.
	/// </summary>
	private void InfoTextFadeOut() {
		MagicSeedInfoAnimation.Play("MagicSeedInfo_Leave");
		infoTextActive = false;
	}
	
	private void InfoTextCollider_Clicked() {
		InfoTextFadeOut();
	}
	
	/// <summary>
	/// Adds up CoinsCost over every marked slot in the whole list; the result is zero when none are
	/// marked.
	/// </summary>
	private int GetComulatedPrice() {
        int comulatedPrice = 0;

        for (int i = 0; i < MagicSeedBlinds.Count; i++)
        {
            if (MagicSeedBlinds[i].buyed)
            {
				CoinShopBalancingData data = 
					CoinShopBalancingDataProvider.GetBalancingData(MagicSeedBlinds[i].ItemName);
                comulatedPrice += data.CoinsCost;
            }
        }
		Debug.Log("commulated price is "+comulatedPrice);
		return comulatedPrice;
	}

	/// <summary>
	/// Hides any current info text, shows this seed's name and description, plays the cancel or buy
	/// clip according to the current mark, then flips the mark; no coins change here.
	/// </summary>
	private void ButtonMagicSeed_Clicked(MagicSeedsBlind blind) {
		InfoTextFadeOut();
		UpdateMagicSeedInfos(blind.ItemName); 
		if(blind.buyed) 
		{
			blind.AnimationRoot.Play("PowerUp_Cancelled");
		} 
		else 
		{
			blind.AnimationRoot.Play("PowerUp_Bought");
		}
		blind.buyed = !blind.buyed;
		Debug.Log("Seed: "+blind.ItemName+" buyed: "+blind.buyed);
	}

	private void UpdateMagicSeedInfos(string name)
	{
		LabelMagicSeedsName.text = LocaConverter.GetPlaceableObjectName(name);
		LabelMagicSeedsDesc.text = LocaConverter.GetPlaceableObjectDesc(name);
		Debug.Log(LocaConverter.GetPlaceableObjectDesc(name));
	}

    private string GetObjectCostText(string name)
    {
        // "N0" gives no decimals and the group separators of ClientInfo.CurrentCulture, so 1500
        // shows as 1,500 in an English culture.
        return CoinShopBalancingDataProvider.GetBalancingData(name).CoinsCost.ToString("N0", ClientInfo.CurrentCulture);
    }

	/// <summary>
	/// Runs on each entry. It plays the cancel clip for marked seeds before clearing all marks, so
	/// the visuals match the reset state. Then it sets up the stage, refreshes the coin and price
	/// displays, and highlights the selected level.
	/// </summary>
	protected override IEnumerator Prepare()
	{
		foreach(MagicSeedsBlind blind in MagicSeedBlinds) 
		{
			if(blind.buyed) 
			{
				blind.AnimationRoot.Play("PowerUp_Cancelled");
			}
		}
		
		foreach(MagicSeedsBlind seed in MagicSeedBlinds) 
		{
			seed.buyed=false;
		}
		
		sumOfCoinsSpend = 0;
		
		CoreStateMgr.Instance.InitStage();
        
        m_coinDisplay.DoUpdate();

        if (!PurchaseSystemManager.RefreshProductList())
        {
            ProductListRefreshed();
        }

        // Prepare only ever hides the level 2 price here; it never shows it again.
        if (ClientInfo.Player.BaseData.BoughtLevel != null && ClientInfo.Player.BaseData.BoughtLevel.Contains("china"))
        {
            LevelSelectionBlinds[1].Price.SetActiveRecursively(false);
        }

        // Only the slot at m_LevelSelected - 1 is highlighted, so a value of 2 highlights slot 1
        // and a value outside the list highlights none.
        for (int i = 0; i < LevelSelectionBlinds.Count; i++)
        {
            if ((i == (CoreStateMgr.Instance.m_LevelSelected - 1)))
            {
                LevelSelectionBlinds[i].BuyedSprite.SetActiveRecursively(true);
            }
            else 
            {
                LevelSelectionBlinds[i].BuyedSprite.SetActiveRecursively(false);
            }
        }
        
		yield break;
	}

    /// <summary>
    /// Matches the "chinaset" item's ITunesId against the store list. A product that isn't found
    /// shows "N/A", and when there is no balancing data the label is left as it is. The store's
    /// formatted price is HTML-decoded before display.
    /// </summary>
    private void ProductListRefreshed()
    {
	    IapBalancingData balancingData =
	        IapBalancingDataProvider.GetBalancingData("chinaset");

	    if (balancingData != null)
	    {
	        StoreKitProduct product = PurchaseSystemManager.m_ProductList.FirstOrDefault(
	            p => (p.productIdentifier == balancingData.ITunesId));

	        if (product != null)
	        {
	            LevelSelectionBlinds[1].PriceLabel.text = AwesomeHttpEncoder.DecodeHtmlChars(product.formattedPrice);
	        }
	        else
	        {
	            LevelSelectionBlinds[1].PriceLabel.text = "N/A";
	        }
	    }
    }

	/// <summary>
	/// Removes every handler added in Awake, including the one on the static store event, which
	/// would otherwise keep calling into this destroyed component.
	/// </summary>
	private void OnDestroy() {
		BackButton.Clicked -= BackButton_Clicked;
        StartStageButton.Clicked -= StartStageButton_Clicked;
        HelpButton.Clicked -= HelpButton_Clicked;
		InfoTextCollider.Clicked -= InfoTextCollider_Clicked;
		LevelSelectionBlinds[0].Button.Clicked -= Level1Clicked;
        LevelSelectionBlinds[1].Button.Clicked -= Level2Clicked;
        MagicSeedBlinds[0].Button.Clicked -= Seed1Clicked;
        MagicSeedBlinds[1].Button.Clicked -= Seed2Clicked;
        MagicSeedBlinds[2].Button.Clicked -= Seed3Clicked;
        PurchaseSystemManager.ProductListRefreshed -= ProductListRefreshed;
    }

	/// <summary>
	/// Hides the info text along with the menu's leave clip, then waits for that clip's length.
	/// </summary>
	protected override IEnumerator FadeOut()
	{
		InfoTextFadeOut();
		animation.Play("Menu_MagicSeeds_Leave");
        yield return new WaitForSeconds(animation["Menu_MagicSeeds_Leave"].length);
	}

	protected override IEnumerator FadeIn()
	{
		animation.Play("Menu_MagicSeeds_Enter");
        yield return new WaitForSeconds(animation["Menu_MagicSeeds_Enter"].length);
	}
}
