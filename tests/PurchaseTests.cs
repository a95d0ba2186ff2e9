/*
 * Exercises purchases end to end: each test reaches the map or a level through the LevelTest
 * helpers (Enter, Progress, Title, Play), opens a shop or reward panel, taps its buttons, and
 * checks PlayerData, panel visibility, label text and the ad and analytics records. Time passes
 * only through Host.Frame, Host.Run and Host.RunUntil, so any assertion that depends on an
 * animation or timer comes after an explicit advance. Real-money buys go through
 * BuyUnpaidThenPaid, which counts receipt refusals in Host.Log. PlayerData and
 * Application.internetReachability are static, so tests that take the game offline set
 * reachability back before asserting further.
 */
using System;
using System.Linq;
using Engine;
using Firebase.Analytics;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static WorldScene;

/// <summary>
/// Shops and purchases: boosters for rollers, real-money offers behind the receipt check,
/// the in-level shop and last chance, and video rewards; then the rules they rest on.
/// </summary>
public class PurchaseTests : LevelTest
{
    /// <summary>
    /// Looked up again on every access, so it always returns the panel in the scene currently
    /// loaded.
    /// </summary>
    static HardCurrencyShop Shop => Panel<HardCurrencyShop>("hardCurrencyShopPanel");

    /// <summary>
    /// Reads a TextMeshPro field by name; fields that use UnityEngine.UI.Text are read with
    /// Host.Get&lt;Text&gt; at the call sites instead.
    /// </summary>
    static string Label(object owner, string field) => Host.Get<TextMeshProUGUI>(owner, field).text;

    /// <summary>
    /// Counts every refusal logged so far, including those from earlier steps, so callers compare
    /// two readings rather than expecting an absolute number.
    /// </summary>
    static int Refusals => Host.Log.Count(line => line.Contains("Invalid receipt"));

    /// <summary>The store's answer: unpaid, then (by the test's own switch) paid, whose receipt the check refuses.</summary>
    static void BuyUnpaidThenPaid(Action buy, Action unpaid)
    {
        // The baseline is taken first, so only refusals caused by the two buys below are counted.
        int refusals = Refusals;
        buy();
        Host.Frame();
        // The first buy runs while the store does not pay; after one frame the caller checks the
        // cancelled state, and no refusal may have been logged yet.
        unpaid();
        Assert.Equal(refusals, Refusals);
        // The switch is cleared right after the paid buy's frame, so any later buy in the same
        // test starts unpaid again.
        UnityPurchasing.TestPaysPurchases = true;
        buy();
        Host.Frame();
        UnityPurchasing.TestPaysPurchases = false;
        // Exactly one new refusal means the paid receipt reached the check and was turned down;
        // callers then assert that nothing was granted.
        Assert.Equal(refusals + 1, Refusals);
    }

    [Fact]
    public void ABoosterBoughtWithRollersIsAddedAndItsIconsFlyIn()
    {
        // With 50 rollers and instant cook unlocked, the InstantCook booster can be bought once
        // but not twice.
        Enter(() =>
        {
            Progress(12, 20);
            PlayerData.totalRollers = 50;
            PlayerData.instacookUnlock = true;
        });
        // Opening the power-ups shop shows the boost tab and hides the rolls tab; each tab button
        // shows its own panel and hides the other.
        Interface.OnOpenPowerUpsShop();
        GameObject boosts = Host.Get<GameObject>(Shop, "boostPanel"), rolls = Host.Get<GameObject>(Shop, "rollsPanel");
        Assert.True(Shop.gameObject.activeSelf && boosts.activeSelf);
        Assert.False(rolls.activeSelf);
        Shop.OnClickRolls();
        Assert.True(rolls.activeSelf);
        Assert.False(boosts.activeSelf);
        // The selected tab's label takes the shop's selectedColor.
        Assert.Equal(Host.Get<Color>(Shop, "selectedColor"), Host.Get<TextMeshProUGUI>(Shop, "rollsText").color);
        Shop.OnClickBoost();
        Assert.True(boosts.activeSelf);

        HardCurrencyItem cook = Item(HardCurrencyItemType.InstantCook);
        // The price is 40, so the buy takes 50 rollers down to 10 and adds 3 instant cooks; both
        // numbers must also show in the item's quantity label and the state bar.
        Assert.Equal("40", Label(cook, "itemCostText"));
        // Places the shop button at x=300; after 0.25 s the first icon is expected at an x between
        // 50 and 299, that is, short of the button.
        Interface.ShopButton.transform.position = new Vector3(300f, 0f, 0f);
        cook.OnClickItem();
        Assert.Equal(3, PlayerData.instantCook);
        Assert.Equal(10, PlayerData.totalRollers);
        Assert.Equal("3", Host.Get<Text>(cook, "itemQuantityText").text);
        Assert.Equal("10", Host.Get<Text>(Interface.StateBar, "rollersText").text);
        Host.Run(0.25f);
        ItemShopPurchase[] icons = Host.FindAll<ItemShopPurchase>().ToArray();
        // One flying icon per booster bought, each showing the instant cook sprite, and all of
        // them must be gone within 1.5 s more.
        Assert.Equal(3, icons.Length);
        Assert.All(icons, icon => Assert.Same(Host.Get<Sprite>(icon, "instantCook"), Host.Get<Image>(icon, "image").sprite));
        Assert.InRange(icons[0].transform.position.x, 50f, 299f);
        Assert.True(Host.RunUntil(() => Host.Find<ItemShopPurchase>() == null, 1.5f));

        // A second tap with 10 rollers, below the price of 40, opens the quick rollers shop
        // instead, and neither count changes.
        cook.OnClickItem();
        Assert.True(Host.Find<QuickRollersShop>().gameObject.activeSelf);
        Assert.Equal(3, PlayerData.instantCook);
        Assert.Equal(10, PlayerData.totalRollers);
    }

    [Fact]
    public void RealMoneyOffersShowTheirPriceAndTheReceiptCheckRefusesThem()
    {
        Enter(() =>
        {
            Progress(12, 20);
            PlayerData.totalRollers = 5;
        });
        Interface.OnOpenHardCurrencyShop();
        // Takes the second product found; its price label must read $0.99.
        HardCurrencyProduct pack = Host.FindAll<HardCurrencyProduct>()[1];
        Assert.Equal("$0.99", Label(pack, "productPrice"));
        // An unpaid buy leaves the purchase panel showing "Purchase cancelled", and the refused
        // paid buy sends no item icons flying.
        BuyUnpaidThenPaid(pack.OnBuyProduct, () =>
        {
            Assert.True(Host.Get<GameObject>(Shop, "purchasePanel").activeSelf);
            Assert.Equal("Purchase cancelled", Label(Shop, "purchaseText"));
        });
        Assert.Null(Host.Find<ItemShopPurchase>());

        Shop.OnClickBoost();
        // Tapping More Time while holding only 5 rollers; the quick rollers shop is then looked
        // up, and its first offer must be the $0.99 pack of 50.
        Item(HardCurrencyItemType.MoreTime).OnClickItem();
        QuickRollersShop quick = Host.Find<QuickRollersShop>();
        QuickRollersOffer offer = Host.FindAll<QuickRollersOffer>()[0];
        Assert.Equal("$0.99", Label(offer, "productPrice"));
        Assert.Equal("50", Label(offer, "productQuantity"));
        // An unpaid quick offer hides the quick shop and writes "Purchase cancelled" into the
        // quick shop's own text, not the hard-currency shop's.
        offer.OnBuyProduct();
        Host.Frame();
        Assert.False(quick.gameObject.activeSelf);
        Assert.Equal("Purchase cancelled", Label(quick, "purchaseText"));
        Shop.OnDisablePanel();

        Interface.OnStarterPack();
        StarterPack starter = Host.Find<StarterPack>();
        Assert.True(starter.gameObject.activeSelf);
        Assert.Equal("$0.99", Label(starter, "productPrice"));
        // For the starter pack and the winner offer, the only check on the unpaid path is that the
        // panel stays open.
        BuyUnpaidThenPaid(starter.OnBuyProduct, () => Assert.True(starter.gameObject.activeSelf));
        // The starter pack is closed before the winner offer is opened, so the two panels never
        // overlap.
        starter.OnClickDisable();
        starter.OnDisablePanel();

        Interface.OnWinnerOffer();
        WinnerOfferPanel winner = Host.Find<WinnerOfferPanel>();
        Assert.True(winner.gameObject.activeSelf);
        Assert.Equal("$0.99", Label(winner, "productPrice"));
        BuyUnpaidThenPaid(winner.OnBuyProduct, () => Assert.True(winner.gameObject.activeSelf));

        // Nothing is granted across all four offers: rollers stay at 5, the booster counts read 3,
        // 3, 0 and 0, both offer flags stay false, and purcharserType stays 0.
        Assert.Equal(5, PlayerData.totalRollers);
        Assert.Equal((3, 3, 0, 0), (PlayerData.addTime, PlayerData.addClients, PlayerData.instantCook, PlayerData.multiplieCost));
        Assert.False(PlayerData.buyStarterPack || PlayerData.buyWinnerOffer);
        Assert.Equal(0, PlayerData.purcharserType);
    }

    [Fact]
    public void TheInLevelShopSellsWhatTheLastChanceAndThePowerUpsNeed()
    {
        Title();
        PlayerData.addTime = 0;
        PlayerData.totalRollers = 60;
        PlayerData.instacookUnlock = true;
        // A 10-second level whose clients wait 60 s; the last-chance power-up panel is expected
        // within 11 s.
        Play("time", 10f, "clientWaitTime", 60f);
        Assert.True(Host.RunUntil(() => Shown("powerUpPanel"), 11f));
        FinishGamePowerUpsPanel last = Host.Find<FinishGamePowerUpsPanel>();
        Text count = Host.Get<Text>(last, "powerUpText");
        // With no More Time held, the count reads 0, so choosing to use one opens the in-level
        // shop offering More Time x3.
        Assert.Equal("0", count.text);
        last.OnUsePowerUp();
        InGameShop shop = Ui.InGameShop;
        Assert.True(shop.gameObject.activeSelf);
        Assert.Equal("More Time", Label(shop, "powerUpName"));
        Assert.Equal("x3", Host.Get<Text>(shop, "powerUpQuantity").text);
        // The buy costs 20 rollers (60 to 40), closes the shop, and sets the last-chance panel's
        // count to 3.
        shop.OnBuyClick();
        Assert.False(shop.gameObject.activeSelf);
        Assert.Equal((3, 40), (PlayerData.addTime, PlayerData.totalRollers));
        Assert.Equal("3", count.text);
        // This time the power-up is used: one More Time is spent, the panel closes, and the time
        // scale is back to 1.
        last.OnUsePowerUp();
        Assert.Equal(2, PlayerData.addTime);
        Assert.False(Shown("powerUpPanel"));
        Assert.Equal(1f, Time.timeScale);

        // While the game is paused, enabling instant cook with none held opens the same in-level
        // shop, now showing the instant cook icon; the buy costs the remaining 40 rollers.
        Ui.OnPauseButton();
        Host.Find<InstantCook>().OnEnableQuickCook();
        Assert.True(shop.gameObject.activeSelf);
        Assert.Same(Host.Get<Sprite>(shop, "instantCookIcon"), Host.Get<Image>(shop, "powerUpImage").sprite);
        shop.OnBuyClick();
        Assert.Equal((3, 0), (PlayerData.instantCook, PlayerData.totalRollers));
        Assert.Equal("3", Host.Get<Text>(Host.Find<InstantCook>(), "powerUpText").text);
        Host.Find<PausePanel>().OnResumeGame();

        // After resuming, the level runs until the last chance shows again, within 31 s; declining
        // it must lead to the lose panel within 1 s.
        Assert.True(Host.RunUntil(() => Shown("powerUpPanel"), 31f));
        last.OnDontUsePowerUp();
        Assert.True(Host.RunUntil(() => Shown("losePanel"), 1f));
    }

    [Fact]
    public void AVideoDoublesTheCoinsOfAWinAndLeavingThenSkipsTheInterstitial()
    {
        Title();
        PlayerData.gameComplete = 1;
        PlayerData.gameTrys = 3;
        // Sessions 2, tries 3 and one game completed is a case where leaving shows an interstitial
        // in the interstitial test, so its absence at the end is due to the video.
        PlayerData.firebaseSessions = 2;
        Play("numberClients", 1, "coins", 5);
        // Starting a level that pays coins requests exactly one coins video.
        Assert.Equal(VideoRewardedType.Coins, AdmobMananger.RewardedRequests.Single());
        ServeNext();
        Assert.True(Host.RunUntil(() => Shown("winPanel"), 10f));
        Host.Frame();
        WinPanel win = Host.Find<WinPanel>();
        GameObject videoButton = Host.Get<GameObject>(win, "coinsVideoRewardButton");
        Assert.True(videoButton.activeSelf);
        // Coins are read after the win; the video panel offers that amount, and watching it
        // doubles Game.LevelCoins and the win label while hiding both the panel and its button.
        int coins = Game.LevelCoins;
        win.OnEnableVideoRewardPanel();
        VideoRewardPanel video = Host.Find<VideoRewardPanel>();
        Assert.True(video.gameObject.activeSelf);
        Assert.Equal(coins + " Coins", Label(video, "rewardText"));
        video.OnVideoRewardClick();
        Assert.Equal(VideoRewardedType.Coins, AdmobMananger.RewardedShows.Single());
        Assert.False(video.gameObject.activeSelf || videoButton.activeSelf);
        Assert.Equal(2 * coins, Game.LevelCoins);
        Assert.Equal((2 * coins).ToString(), Host.Get<Text>(win, "coinsText").text);

        // Leaving after the video shows no interstitial and lowers gameTrys from 3 to 2; once the
        // first world has loaded, the saved coins equal the doubled amount.
        win.OnBackWorld();
        Assert.Empty(AdmobMananger.InterstitialShows);
        Assert.Equal(2, PlayerData.gameTrys);
        Assert.True(Host.RunUntil(() => Active == Scenes.Worlds[0], 3f));
        Host.Frame();
        Assert.Equal(2 * coins, PlayerData.GetCoins());
    }

    [Fact]
    public void VideosGiveAHeartOrARollerOnTheMapWithinTheirDailyLimits()
    {
        Enter(() => NoHearts(15, DateTime.UtcNow.AddMinutes(10)));
        // Tapping level 12 with no hearts opens the buy-heart panel; its video grants one heart
        // and counts one daily heart video.
        LevelButton(12).onClick.Invoke();
        BuyHeartPanel buy = Host.Find<BuyHeartPanel>();
        buy.OnVideoPanel();
        VideoRewardPanel video = Host.Find<VideoRewardPanel>();
        Assert.True(Host.Get<GameObject>(video, "heart").activeSelf);
        Assert.Equal("1 Life", Label(video, "rewardText"));
        video.OnVideoRewardClick();
        Assert.Equal((1, 1), (PlayerData.GetCurrentHearts(), PlayerData.dailyVideoHeart));
        Assert.False(video.gameObject.activeSelf || buy.gameObject.activeSelf);

        GameObject rollerButton = Panel<Button>("rollerVideoRewardButton").gameObject;
        // Starting at 3 views, the loop runs views 4 and 5; each adds a roller (15+4-3=16, then
        // 17), and the button stays visible only after view 4.
        PlayerData.dailyVideoRoller = 3;
        for (int view = 4; view <= 5; view++)
        {
            Interface.OnRollerVideoReward();
            Assert.True(Host.Get<GameObject>(video, "roller").activeSelf);
            video.OnVideoRewardClick();
            Assert.False(video.gameObject.activeSelf);
            Assert.Equal(15 + view - 3, PlayerData.totalRollers);
            Assert.Equal(view < 5, rollerButton.activeSelf);
        }
        // Each roller video spawns a WorldRoller, two in all; the ad records show one heart video
        // and two roller videos shown, but only one roller video requested.
        Assert.Equal(2, Host.FindAll<WorldRoller>().Count);
        Assert.Equal(new[] { VideoRewardedType.Hearts, VideoRewardedType.Rollers, VideoRewardedType.Rollers }, AdmobMananger.RewardedShows);
        Assert.Equal(1, AdmobMananger.RewardedRequests.Count(type => type == VideoRewardedType.Rollers));
    }

    [Fact]
    public void LockedBoostersAreNeitherSoldNorSentToTheQuickShopAndTheRollersTabIsLoggedOncePerOpening()
    {
        Enter(() =>
        {
            Progress(12, 20);
            PlayerData.totalRollers = 100;
        });
        Interface.OnOpenHardCurrencyShop();
        Shop.OnClickBoost();
        // Opening the shop and switching tabs logs a single OpenShop event; closing and reopening
        // adds exactly one more.
        Shop.OnClickRolls();
        Assert.Single(FirebaseAnalytics.Recorded, record => record.Name == "OpenShop");

        HardCurrencyItem burn = Item(HardCurrencyItemType.NoBurn);
        // NoBurn is locked: its disable overlay shows, and tapping it changes nothing at 100
        // rollers and does not open the quick shop at 10.
        Assert.True(Host.Get<GameObject>(burn, "disable").activeSelf);
        Assert.False(Host.Get<GameObject>(burn, "enable").activeSelf);
        burn.OnClickItem();
        Assert.Equal((0, 100), (PlayerData.noBurn, PlayerData.totalRollers));
        PlayerData.totalRollers = 10;
        burn.OnClickItem();
        QuickRollersShop quick = Host.Find<QuickRollersShop>();
        Assert.False(quick.gameObject.activeSelf);
        // More Clients at 10 rollers opens the quick shop; addClients reads 3 and rollers 10, and
        // no icon is left after a second.
        Item(HardCurrencyItemType.MoreClients).OnClickItem();
        Assert.True(quick.gameObject.activeSelf);
        Assert.Equal((3, 10), (PlayerData.addClients, PlayerData.totalRollers));
        Host.Run(1f);
        Assert.Null(Host.Find<ItemShopPurchase>());

        Shop.OnDisablePanel();
        Interface.OnOpenHardCurrencyShop();
        Assert.Equal(2, FirebaseAnalytics.Recorded.Count(record => record.Name == "OpenShop"));
    }

    [Fact]
    public void TheQuickShopOffersPacksByWhatThePlayerBoughtBeforeAndNeedsAConnection()
    {
        Enter(() => Progress(12, 20));
        QuickRollersShop quick = Host.Find<QuickRollersShop>();
        // Each offer is made 300 wide; the panel is then expected to be 300 per offer plus 200.
        Host.Get<QuickRollersOffer>(quick, "quickRollersOffer").GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 500f);
        // purcharserType picks the packs: type 0 gets 50 and 300, type 1 gets 300, 650 and 1700 (a
        // panel 300*3+200 = 1100 wide), and type 2 gets 300 and 650.
        foreach ((int buyer, string[] packs) in new[] { (0, new[] { "50", "300" }), (1, new[] { "300", "650", "1700" }), (2, new[] { "300", "650" }) })
        {
            PlayerData.purcharserType = buyer;
            // The shop is reactivated and given a frame, so its offers are rebuilt for the new
            // buyer type.
            quick.gameObject.SetActive(true);
            Host.Frame();
            Assert.Equal(packs, Host.FindAll<QuickRollersOffer>().Select(offer => Label(offer, "productQuantity")));
            Assert.Equal(300f * packs.Length + 200f, Host.Get<RectTransform>(quick, "panel").sizeDelta.x);
            quick.gameObject.SetActive(false);
        }

        // Offline, buying the last offer shows noInternetPanel and logs no "Purchasing product"
        // line; reachability is restored before the asserts.
        Application.internetReachability = NetworkReachability.NotReachable;
        quick.gameObject.SetActive(true);
        Host.FindAll<QuickRollersOffer>().Last().OnBuyProduct();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.True(Panel<GameObject>("noInternetPanel").activeSelf);
        Assert.DoesNotContain(Host.Log, line => line.StartsWith("Purchasing product"));
    }

    [Fact]
    public void TheStarterPackAndThenTheWinnerOfferOpenOnceByThemselvesAndCountDownOnTheirButtons()
    {
        Enter(() =>
        {
            Progress(12, 20);
            // A first day of DateTime.MinValue makes the starter pack open by itself and stamp its
            // first day with the current time.
            PlayerData.starterPackFirstDay = DateTime.MinValue;
        });
        StarterPack starter = Host.Find<StarterPack>();
        Assert.True(starter.gameObject.activeSelf);
        Assert.InRange((DateTime.UtcNow - PlayerData.starterPackFirstDay).TotalSeconds, 0, 5);
        Assert.StartsWith("Offer ends in:   71<size= 20>H </size>59<size= 20>M </size>", Host.Get<Text>(starter, "offerTime").text);
        // Backdating by 10h39m30s counts down from 71h59m to about 61h20m, which the map button
        // shows without seconds.
        PlayerData.starterPackFirstDay = DateTime.UtcNow.AddHours(-10).AddMinutes(-39).AddSeconds(-30);
        starter.OnClickDisable();
        starter.OnDisablePanel();
        Button button = Panel<Button>("starterPackButton");
        Assert.True(button.gameObject.activeSelf);
        Assert.Equal("61<size= 25>H </size>20<size= 25>m</size>", Label(button.GetComponent<StarterPackBanner>(), "starterPackTimer"));
        Assert.False(Host.Find<WinnerOfferPanel>().gameObject.activeSelf);

        Host.Quit();
        // After the relaunch, at progress 71 with a start three days back, the starter button is
        // hidden and the winner offer opens instead, stamping its own first day; closing it shows
        // the winner offer button.
        Relaunch();
        Enter(() =>
        {
            Progress(71, 80);
            PlayerData.starterPackFirstDay = DateTime.UtcNow.AddDays(-3);
        });
        Assert.False(Panel<Button>("starterPackButton").gameObject.activeSelf);
        WinnerOfferPanel winner = Host.Find<WinnerOfferPanel>();
        Assert.True(winner.gameObject.activeSelf);
        Assert.False(Host.Find<StarterPack>().gameObject.activeSelf);
        Assert.InRange((DateTime.UtcNow - PlayerData.winnerOfferFirstDay).TotalSeconds, 0, 5);
        winner.OnClickDisable();
        Assert.True(Panel<Button>("winnerOfferButton").gameObject.activeSelf);
    }

    [Fact]
    public void LeavingALevelShowsTheInterstitialOnEveryThirdTryOnceTheGameIsKnownUnlessACoinsVideoWasOffered()
    {
        Play("numberClients", 1);
        // Sets the four values, leaves the level, and returns the running total of interstitials
        // shown, so each case is read as a difference from the previous one.
        int Shows(int sessions, bool rateMe, int tries, int completed)
        {
            PlayerData.firebaseSessions = sessions;
            PlayerData.rateMeBlock = rateMe;
            PlayerData.gameTrys = tries;
            PlayerData.gameComplete = completed;
            Ui.LoadWorld();
            return AdmobMananger.InterstitialShows.Count;
        }
        // One session, then four tries, show nothing; two sessions at three tries show one;
        // rateMeBlock at six tries shows another; two sessions with two games completed add none.
        Assert.Equal(0, Shows(1, false, 3, 1));
        Assert.Equal(0, Shows(2, false, 4, 1));
        Assert.Equal(1, Shows(2, false, 3, 1));
        Assert.Equal(2, Shows(1, true, 6, 1));
        Assert.Equal(2, Shows(2, false, 6, 2));
        // Leaving lowers gameTrys by one, so the last value of 6 ends at 5.
        Assert.Equal(5, PlayerData.gameTrys);
        Assert.Empty(AdmobMananger.RewardedRequests);
        // Offline, a case that showed an interstitial before adds none.
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.Equal(2, Shows(2, false, 3, 1));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        // With no hearts, leaving requests one heart video; once dailyVideoHeart is 10, no second
        // request is made.
        PlayerData.SetCurrentHearts(0);
        Shows(1, false, 1, 1);
        Assert.Equal(VideoRewardedType.Hearts, AdmobMananger.RewardedRequests.Single());
        PlayerData.dailyVideoHeart = 10;
        Shows(1, false, 1, 1);
        Assert.Single(AdmobMananger.RewardedRequests);
        Assert.True(Host.RunUntil(() => Active == Scenes.Worlds[0], 3f));
    }

    [Fact]
    public void ShortOfRollersTheInLevelShopOpensTheQuickShopAndSellsNothing()
    {
        Title();
        PlayerData.addClients = 0;
        PlayerData.totalRollers = 5;
        Play("numberClients", 1, "coins", 5, "dishes", 2, "clientWaitTime", 6f);
        ServeNext();
        Assert.True(Host.RunUntil(() => Shown("powerUpPanel"), 10f));
        Host.Find<FinishGamePowerUpsPanel>().OnUsePowerUp();
        InGameShop shop = Ui.InGameShop;
        Assert.Equal("More Clients", Label(shop, "powerUpName"));
        Assert.Same(Host.Get<Sprite>(shop, "moreClientsIcon"), Host.Get<Image>(shop, "powerUpImage").sprite);
        shop.OnBuyClick();
        Assert.True(Ui.QuickRollersShop.gameObject.activeSelf);
        Assert.Equal(2, Host.FindAll<QuickRollersOffer>().Count);
        Assert.Equal((0, 5), (PlayerData.addClients, PlayerData.totalRollers));
        Assert.True(shop.gameObject.activeSelf);
    }
}
