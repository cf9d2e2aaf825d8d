// Restore, the store, free gold, rating, ads and AiBei payment, and their rules.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
    /// <summary>
    /// Reaches the private instance fields of IAPManager that these tests read and reset by
    /// reflection; Static is included so the AiBei test can read a static field too.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// Taken once for the whole class, so the same instance carries its purchase flags and payment
    /// type from test to test; that is why ResetIap runs before each store opening and the AiBei
    /// test puts the type back in its finally.
    /// </summary>
    static readonly IAPManager Iap = IAPManager.Instance;

    /// <summary>
    /// True while IAPManager counts a purchase or restore as still in flight; it is read by
    /// reflection because the field is private.
    /// </summary>
    static bool Purchasing => (bool)typeof(IAPManager).GetField("m_IsPurchasing", Any).GetValue(Iap);

    // IAPManager outlives the scene: clear a purchase a former test left in flight.
    static void ResetIap()
    {
        // Both flags are cleared so the next test starts with no purchase in flight.
        typeof(IAPManager).GetField("IsBuying", Any).SetValue(Iap, false);
        typeof(IAPManager).GetField("m_IsPurchasing", Any).SetValue(Iap, false);
    }

    /// <summary>
    /// With num given, the [num] placeholder in the localized text is filled, e.g. Text("110",
    /// "30") is the text expected after the Gold30 purchase.
    /// </summary>
    static string Text(string id, string num = null) => num == null ? LanguageManager.Instance.GetText(id) : LanguageManager.Instance.GetText(id).Replace("[num]", num);
    /// <summary>
    /// Reads the Text on a child of a store item, e.g. Gold10/NumText; Find returns null on a wrong
    /// path, so a bad path fails as a null reference.
    /// </summary>
    static string ItemText(string item, string child) => Store.transform.Find(item + "/" + child).GetComponent<Text>().text;
    static Window_Store Store => Window<Window_Store>(WindowName.Window_Store);
    static Window_CW CW => Window<Window_CW>(WindowName.Window_CW);

    /// <summary>
    /// Clears leftover purchase flags, opens the store through the title's button and lets one
    /// frame pass before handing back the window.
    /// </summary>
    static Window_Store OpenStore()
    {
        ResetIap();
        Window<Window_Start>(WindowName.Window_Start).Btn_Store();
        Player.Frame();
        return Store;
    }

    // A store item's button, as a tap on it.
    static void Press(string item) => Store.transform.Find(item).GetComponent<Button>().onClick.Invoke();

    /// <summary>
    /// Counts log lines containing the text, so substrings match; "AdUtil.ShowAd" does not match
    /// "AdUtil.ShowRewardAd".
    /// </summary>
    int Count(string text) => Log.Count(l => l.Contains(text));

    [Fact]
    public void RestoreShowsTheLoadingAndEndsIt()
    {
        Boot();
        ResetIap();
        Window<Window_Start>(WindowName.Window_Start).Btn_Restore();
        Player.Frame();
        // Restore logs once that nothing was found, and the loading overlay stays invisible and
        // passes taps through, yet the in-flight flag stays set.
        Assert.Equal(1, Count("restore finds no purchases"));
        var root = UIRoot.Instance;
        Assert.False(root.m_LoadingBg.raycastTarget);
        Assert.Equal(0, root.m_LoadingBg.color.a);
        Assert.False(root.m_LoadingSign.enabled);
        Assert.True(Purchasing);
        // Four seconds of play are enough for the in-flight flag to drop on its own.
        Run(4);
        Assert.False(Purchasing);
    }

    [Fact]
    public void AnUnpaidPurchaseFailsAndCanBeTriedAgain()
    {
        Boot();
        OpenStore();
        // Purchases fail by default here, so the first press logs the product and the purchase
        // error and leaves the overlay passing taps.
        Press("Gold10");
        Assert.Equal(1, Count("Purchasing: com.example.escape.gold10"));
        Assert.Contains("Error: 购买失败!", Log);
        Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);
        // Pressed again at once while the flag is still set: no second purchase is logged, and
        // pausing opens no pause window.
        Press("Gold10");
        Player.Pause(true);
        Assert.Equal(1, Count("Purchasing: com.example.escape.gold10"));
        Assert.Null(Find("Window_Pause(Clone)"));
        Player.Pause(false);

        // After four seconds the flag is clear, so a new purchase starts (count 2) but stays
        // unpaid with gold at 0; four more seconds later pausing works again.
        Run(4);
        Press("Gold10");
        Assert.Equal(2, Count("Purchasing: com.example.escape.gold10"));
        Assert.Equal(0, GameDataManager.Gold);
        Run(4);
        Player.Pause(true);
        Assert.NotNull(Find("Window_Pause(Clone)"));
    }

    [Fact]
    public void PaidPurchasesGiveGoldRemoveAdsAndHideBoughtPromotions()
    {
        Boot();
        var store = OpenStore();
        // Makes purchases succeed for this test only; the finally sets it back so later tests see
        // failures again.
        UnityPurchasing.PurchasesSucceed = true;
        try
        {
            Press("Gold30");
            // Gold30 adds 30 to the gold and its label and raises the confirm window with the
            // filled text.
            Assert.Equal(30, GameDataManager.Gold);
            Assert.Equal("30", store.m_GoldCount.text);
            Assert.True(CW.gameObject.activeSelf);
            Assert.Equal(Text("110", "30"), CW.m_CWContent.text);
            CW.Btn_CWYes();

            // Removing ads gives no gold (still 30) and reports through the floating text instead
            // of the confirm window.
            Press("RemoveAd");
            Assert.Equal(Text("201"), UIRoot.Instance.m_FloatingText.text);
            Assert.Equal(30, GameDataManager.Gold);

            // Promotion and GiftPack together add 150, matching their titles of 50 and 100, so 30
            // + 150 = 180; both items then hide while Gold10 stays shown.
            Press("Promotion");
            Press("GiftPack");
            Assert.Equal(180, GameDataManager.Gold);
            Assert.False(store.m_ProductPromotion.activeSelf);
            Assert.False(store.transform.Find("GiftPack").gameObject.activeSelf);
            Assert.True(store.transform.Find("Gold10").gameObject.activeSelf);

            // After a fresh boot the bought promotions stay hidden and the label shows 180, so
            // both survive the reboot; the RemoveAd item is still shown.
            Boot();
            store = OpenStore();
            Assert.False(store.m_ProductPromotion.activeSelf);
            Assert.False(store.transform.Find("GiftPack").gameObject.activeSelf);
            Assert.True(store.m_ProductRemoveAd.activeSelf);
            Assert.Equal("180", store.m_GoldCount.text);
        }
        finally { UnityPurchasing.PurchasesSucceed = false; }
    }

    [Fact]
    public void ProductsShowTheirTitlesAndThePromotionItsCountdown()
    {
        Boot();
        OpenStore();
        Run(1);
        Assert.Equal(Text("LanguageSpecialOfferItem", "10"), ItemText("Gold10", "NumText"));
        Assert.Equal(Text("LanguageSpecialOfferItem", "50"), ItemText("Promotion", "TitleText"));
        Assert.Equal(Text("LanguageSpecialOfferItem", "100"), ItemText("GiftPack", "TitleText"));
        // With the default payment type the price label is empty; the AiBei test shows a priced
        // one.
        Assert.Equal("", ItemText("Gold10", "MoneyText"));
        // A fresh install leaves just under four hours, so the countdown reads 03:mm:ss, with 04
        // allowed at the very first instant.
        Assert.Matches(@"^0[34]:[0-5]\d:[0-5]\d$", ItemText("Promotion", "TimeText"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void ThePromotionEndsFourHoursAfterTheInstall()
    {
        Boot();
        // InstallTime is kept in the settings as a number of seconds; the promotion lasts 14400 s,
        // four hours.
        long install = long.Parse(GameDataManager.GetSetttingData("InstallTime", "0"));
        GameDataManager.SaveSetting("InstallTime", (install - 14400 + (long)Time.realtimeSinceStartup + 10).ToString());
        Boot();
        var store = OpenStore();
        Assert.True(store.m_ProductPromotion.activeSelf);
        Assert.StartsWith("00:00:", ItemText("Promotion", "TimeText"));
        Run(11);
        Assert.False(store.m_ProductPromotion.activeSelf);

        // I − 14401 puts the install one second more than four hours back, so the promotion is
        // hidden from the start.
        GameDataManager.SaveSetting("InstallTime", (install - 14401).ToString());
        Boot();
        Assert.False(OpenStore().m_ProductPromotion.activeSelf);
    }

    [Fact]
    public void FreeGoldPlaysARewardedAd()
    {
        Boot();
        var store = OpenStore();
        // Free gold asks first (text 106 with 1); confirming plays one rewarded ad and grants 1
        // gold, shown in the label and the floating text.
        store.Btn_FreeGold();
        Assert.Equal(Text("106", "1"), CW.m_CWContent.text);
        CW.Btn_CWYes();
        Assert.Equal(1, Count("AdUtil.ShowRewardAd"));
        Assert.Equal(1, GameDataManager.Gold);
        Assert.Equal("1", store.m_GoldCount.text);
        Assert.Equal(Text("110", "1"), UIRoot.Instance.m_FloatingText.text);
    }

    [Fact]
    public void FreeGoldStopsAfterFiveAds()
    {
        Boot();
        var store = OpenStore();
        // Five confirmed ads give 1 gold each, and the button stays shown before each one.
        for (int i = 0; i < 5; i++)
        {
            Assert.True(store.m_FreeGoldBtn.activeSelf);
            store.Btn_FreeGold();
            CW.Btn_CWYes();
        }
        Assert.Equal(5, GameDataManager.Gold);
        Assert.False(store.m_FreeGoldBtn.activeSelf);
        // A sixth try shows text 107 instead and plays no ad, so the ad count and gold both stay
        // at 5; the limit also survives a reboot.
        store.Btn_FreeGold();
        Assert.Equal(Text("107"), CW.m_CWContent.text);
        CW.Btn_CWYes();
        Assert.Equal(5, Count("AdUtil.ShowRewardAd"));
        Assert.Equal(5, GameDataManager.Gold);

        Boot();
        Assert.False(OpenStore().m_FreeGoldBtn.activeSelf);
    }

    [Fact]
    public void RatingGivesGoldOnce()
    {
        Boot();
        var store = OpenStore();
        // Rating asks with text 118, then opens the like page, grants 1 gold and hides the rating
        // item, which stays hidden after a reboot.
        Assert.True(store.m_AppraiseGo.activeSelf);
        store.Btn_Appraise();
        Assert.Equal(Text("118", "1"), CW.m_CWContent.text);
        CW.Btn_CWYes();
        Assert.Equal(AppConst.LikeUrl, Application.OpenedUrls.Last());
        Assert.Equal(1, GameDataManager.Gold);
        Assert.Equal("1", store.m_GoldCount.text);
        Assert.False(store.m_AppraiseGo.activeSelf);

        Boot();
        Assert.False(OpenStore().m_AppraiseGo.activeSelf);
    }

    [Fact]
    public void PopsShowInHouseBannersAndClosingAsksForAnInterstitial()
    {
        Boot();
        Run(1);
        var ad = AdManager.Instance;
        var pop = new GameObject("TestPop").AddComponent<PopBase>();
        // Opening a pop shows the bottom in-house banner with one of the configured sprites, and
        // tapping it opens a store details page.
        MissionManager.Instance.OpenPop(pop);
        Assert.True(ad.selfBottmBanner.gameObject.activeInHierarchy);
        Assert.Contains(ad.selfBottmBanner.sprite, ad.m_BottmBannerSprite);
        ad.selfBottmBanner.GetComponent<Button>().onClick.Invoke();
        Assert.Matches(@"details\?id=\w", Application.OpenedUrls.Last());
        // Closing the pop hides the ad object; the pop and panel round trips together log two
        // AdUtil.ShowAd lines.
        MissionManager.Instance.ClosePop();
        Assert.False(ad.adObject.activeSelf);
        var panel = new GameObject("TestPanel").AddComponent<PanelBase>();
        MissionManager.Instance.OpenPanel(panel);
        MissionManager.Instance.ClosePanel();
        Assert.Equal(2, Count("AdUtil.ShowAd"));

        // Pausing opens nothing while a purchase flag is left set, as the unpaid purchase test
        // shows, so the flags are cleared first.
        ResetIap();
        Player.Pause(true);
        // The pause window shows the center banner over its background image, and closing the
        // window hides the ad object again.
        Assert.True(ad.selfCenterBanner.gameObject.activeInHierarchy);
        Assert.True(ad.bgImage.gameObject.activeInHierarchy);
        ad.selfCenterBanner.GetComponent<Button>().onClick.Invoke();
        Assert.Matches(@"details\?id=\w", Application.OpenedUrls.Last());
        Window<Window_Pause>(WindowName.Window_Pause).Btn_CloseWindow();
        Assert.False(ad.adObject.activeSelf);
        Assert.Empty(Errors);
    }

    [Fact]
    public void AiBeiPricesFromTheConfigAndPaysThroughItsMessages()
    {
        Boot();
        try
        {
            // Switches the shared IAPManager to AiBei; the finally puts back GoogleAndIos so other
            // tests see the default.
            Iap.Init(IAPTYPE.AiBei);
            OpenStore();
            Assert.Equal("6", ItemText("Gold10", "MoneyText"));
            Press("Gold10");
            // AiBei answers through messages sent to its AiBeiIAP object: success grants 10 gold
            // with the confirm text, and failure logs the purchase error and leaves gold at 10.
            Find("AiBeiIAP").SendMessage("onPayResultSuccess", "paid");
            Assert.Equal(10, GameDataManager.Gold);
            Assert.Equal(Text("110", "10"), CW.m_CWContent.text);
            Press("Gold10");
            Find("AiBeiIAP").SendMessage("onPayResultFail", "declined");
            Assert.Contains("Error: 购买失败!", Log);
            Assert.Equal(10, GameDataManager.Gold);

            new GameObject("Test").AddComponent<AiBeiIAPTest>();
            Player.Frame();
            // Input positions count up from the screen's bottom, so Screen.height − 450 is 450
            // pixels below the top; this tap sets the static product id to 1, and the success
            // message after it grants no gold.
            Input.SetMouseButton(0, true, new Vector2(300, Screen.height - 450));
            Player.Frame();
            Input.SetMouseButton(0, false, new Vector2(300, Screen.height - 450));
            Assert.Equal(1, typeof(AiBei_IAP).GetField("m_productID", Any).GetValue(null));
            Find("AiBeiIAP").SendMessage("onPayResultSuccess", "paid");
            Assert.Equal(10, GameDataManager.Gold);
        }
        finally { Iap.Init(IAPTYPE.GoogleAndIos); }
    }
}
