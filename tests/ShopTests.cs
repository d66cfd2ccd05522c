/*
 * Opens the shop from the GUI and checks its pages, language switch, coin-priced upgrades and
 * chances, real-money characters and coin packs, the product card and the section tabs. Results
 * are read back from PlayerPrefs and the TextMeshPro labels. Open runs the first frame, clicks
 * openShop and waits 0.4 s for the shop to come on screen. Real-money purchases go through only
 * once UnityPurchasing.paysPurchases is set.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests : SceneTest
{
    GameObject shop => scene.shop;
    static bool On(string button) => Find(button).GetComponent<Button>().interactable;

    void Open()
    {
        Begin();
        scene.Click(scene.gui, "openShop");
        Wait(0.4f);
    }

    /// <summary>
    /// English is saved as the default language; switching to Turkish relabels the shop at once,
    /// and closing scales it to zero within 0.4 s.
    /// </summary>
    [Fact]
    public void OpenAndLanguage()
    {
        Open();
        Assert.Equal("en", PlayerPrefs.GetString("Language"));
        Assert.True(scene.gui.GetComponent<guiManager>().isScrollOnScreen);
        Assert.Equal(Vector3.one, shop.transform.localScale);
        Assert.Equal(("Shop", "Characters", "Upgrade Magnet"), (Text("shopTitleTMP"), Text("characters_btnTMP"), Text("magnetUpg_TitleTMP")));
        scene.Click(scene.gui, "setLanguage", "tr");
        Assert.Equal(("Mağaza", "Karakterler", "Mıknatısı Yükselt"), (Text("shopTitleTMP"), Text("characters_btnTMP"), Text("magnetUpg_TitleTMP")));
        Assert.Equal("Seviye 1 / 5", Text("magnetUpg_LevelTMP"));
        scene.Click(scene.gui, "closeShop");
        Wait(0.4f);
        Assert.False(scene.gui.GetComponent<guiManager>().isScrollOnScreen);
        Assert.Equal(Vector3.zero, shop.transform.localScale);
    }

    [Fact]
    public void Upgrades()
    {
        // From 30000 coins, magnet level 2 costs 4000 and raises magnetDuration to 12, with the
        // next level at 7000; the rocket costs 8000 and sets flyDistance to 75; the siren costs
        // 6000 and sets shieldDuration to 12, with the next level at 9000.
        PlayerPrefs.SetInt("TotalCoins", 30000);
        Open();
        scene.Click(shop, "buyUpgMagnet");
        Assert.Equal((2, 26000), (PlayerPrefs.GetInt("MagnetLevel"), PlayerPrefs.GetInt("TotalCoins")));
        Assert.Equal(("7000", "Level 2 / 5"), (Text("magnetUpg_tag"), Text("magnetUpg_LevelTMP")));
        Assert.Equal(12f, powerups.magnetDuration);
        Wait(0.5f);
        // The coin label counts down, so 0.5 s in it sits strictly between the old and new totals,
        // and it reads 26000 by 1.2 s.
        Assert.InRange(int.Parse(Text("coinText")), 26001, 29999);
        Wait(0.7f);
        Assert.Equal("26000", Text("coinText"));
        scene.Click(shop, "buyUpgRocket");
        Assert.Equal((2, 18000, 75), (PlayerPrefs.GetInt("RocketLevel"), PlayerPrefs.GetInt("TotalCoins"), powerups.flyDistance));
        scene.Click(shop, "buyUpgSiren");
        Assert.Equal((2, 12000, 12f), (PlayerPrefs.GetInt("ShieldLevel"), PlayerPrefs.GetInt("TotalCoins"), powerups.shieldDuration));
        Assert.Equal("9000", Text("shieldUpg_tag"));
    }

    [Fact]
    public void Chances()
    {
        // Rocket chance level 2 costs 15000, with the next level at 19000; magnet and shield
        // chance together cost 24000, 35000 down to 11000.
        PlayerPrefs.SetInt("TotalCoins", 50000);
        Open();
        scene.Click(shop, "buyChnRocket");
        Assert.Equal((2, 35000), (PlayerPrefs.GetInt("RocketChance"), PlayerPrefs.GetInt("TotalCoins")));
        Assert.Equal(("19000", "Level 2 / 5"), (Text("rocketChn_tag"), Text("rocketChn_LevelTMP")));
        scene.Click(shop, "buyChnMagnet");
        scene.Click(shop, "buyChnSiren");
        Assert.Equal((2, 2, 11000), (PlayerPrefs.GetInt("MagnetChance"), PlayerPrefs.GetInt("ShieldChance"), PlayerPrefs.GetInt("TotalCoins")));
        // A row spawned after the purchases reads the new chances on its first frame. The 0.06
        // rocket chance matches CostsAndMaxAtLevelFive, where the rocket page reads 5% + 1% at
        // level 1, giving 6% at level 2.
        GameObject row = Object.Instantiate(scene.rowTemplate, new Vector3(30, 0, 0), Quaternion.identity);
        Wait(0.02f);
        var generator = row.GetComponent<pickupGenerator>();
        Near(0.08f, generator.magnetChance);
        Near(0.06f, generator.rocketChance);
        Near(0.05f, generator.shieldChance);
    }

    /// <summary>
    /// Buying Astro fails until purchases are paid; then one click owns it without selecting it,
    /// and a second selects it, leaving only FlyTrail and astro active under the player. Pingu can
    /// then be selected again.
    /// </summary>
    [Fact]
    public void Characters()
    {
        Open();
        Assert.Equal(("Selected", "$0.99"), (Text("pingu_tag"), Text("astro_tag")));
        Assert.False(On("pingu_tagButton"));
        scene.Click(shop, "buyCharAstro");
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("CharAstro"), PlayerPrefs.GetInt("SelectedChar")));
        UnityPurchasing.paysPurchases = true;
        scene.Click(shop, "buyCharAstro");
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("CharAstro"), PlayerPrefs.GetInt("SelectedChar")));
        Assert.Equal("Select", Text("astro_tag"));
        scene.Click(shop, "buyCharAstro");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedChar"));
        Assert.Equal(("Selected", "Select"), (Text("astro_tag"), Text("pingu_tag")));
        Assert.Equal((false, true), (On("astro_tagButton"), On("pingu_tagButton")));
        Assert.Equal(new[] { "FlyTrail", "astro" }, player.transform.Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(c => c.name));
        scene.Click(shop, "buyCharPingu");
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedChar"));
        Assert.NotNull(Find("pingu"));
    }

    [Fact]
    public void StoreItems()
    {
        Open();
        Assert.Equal(("$3.59", "$3.59", "$25.99", "$79.99", "$150.99"),
            (Text("coinDoubler_tag"), Text("coinTier1_tag"), Text("coinTier2_tag"), Text("coinTier3_tag"), Text("coinTier4_tag")));
        // Without payment neither coin tier 4 nor the doubler changes anything; once paid, the
        // four tiers add up to 151000 coins and the doubler makes a coin pickup count x2.
        scene.Click(shop, "buyCoins_tier4");
        scene.Click(shop, "buyCoinDoubler");
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("TotalCoins"), PlayerPrefs.GetInt("CoinDoubler")));
        UnityPurchasing.paysPurchases = true;
        foreach (string tier in new[] { "buyCoins_tier1", "buyCoins_tier2", "buyCoins_tier3", "buyCoins_tier4" })
            scene.Click(shop, tier);
        Assert.Equal(151000, PlayerPrefs.GetInt("TotalCoins"));
        scene.Click(shop, "buyCoinDoubler");
        Assert.Equal(1, PlayerPrefs.GetInt("CoinDoubler"));
        Assert.Equal("MAX", Text("coinDoubler_tag"));
        Touch("Player", "coin");
        Assert.Equal("x2", Text("CoinText"));
    }

    [Fact]
    public void ProductCard()
    {
        // With 5000 coins the 4000 magnet page can be bought and the 8000 rocket page cannot. On
        // the coin doubler page the button is off 0.02 s after the switch and on 0.02 s later.
        PlayerPrefs.SetInt("TotalCoins", 5000);
        Open();
        Assert.Equal(("Upgrade Magnet", "4000", "Level 1/5\nMagnetize longer\n+2s"), (Text("productNameText"), Text("buyText"), Text("productDescrText")));
        Assert.True(On("BuyButton"));
        scene.Click(shop, "goToPageOnClick", "1");
        Wait(0.04f);
        Assert.Equal(("Upgrade Rocket", "8000"), (Text("productNameText"), Text("buyText")));
        Assert.False(On("BuyButton"));
        scene.Click(shop, "goToPageOnClick", "6");
        Wait(0.02f);
        Assert.Equal(("Coin Doubler", "$3.59"), (Text("productNameText"), Text("buyText")));
        Assert.False(On("BuyButton"));
        Wait(0.02f);
        Assert.True(On("BuyButton"));
    }

    [Fact]
    public void Sections()
    {
        Open();
        var charTab = Find("CharTab").GetComponent<Image>();
        var itemsTab = Find("ItemsTab").GetComponent<Image>();
        // Each tab click shows its section, removes the other and swaps the two tab sprites.
        scene.Click(shop, "switchToItemsSection");
        Assert.Equal((false, true), (Find("CharSection") != null, Find("ItemsSection") != null));
        Assert.Equal(("tab inactive", "tab active"), (charTab.sprite.name, itemsTab.sprite.name));
        scene.Click(shop, "switchToCharSection");
        Assert.Equal((true, false), (Find("CharSection") != null, Find("ItemsSection") != null));
        Assert.Equal(("tab active", "tab inactive"), (charTab.sprite.name, itemsTab.sprite.name));
    }

    [Fact]
    public void PageItemGrows()
    {
        Open();
        // The current page's item is scaled to 1.2 and the others to 1; moving to page 1 swaps
        // them within 0.2 s.
        Near(1.2f, Find("page0").transform.localScale.x);
        Near(1f, Find("page1").transform.localScale.x);
        scene.Click(shop, "goToPageOnClick", "1");
        Wait(0.2f);
        Near(1f, Find("page0").transform.localScale.x);
        Near(1.2f, Find("page1").transform.localScale.x);
    }

    [Fact]
    public void CostsAndMaxAtLevelFive()
    {
        PlayerPrefs.SetInt("TotalCoins", 100000);
        PlayerPrefs.SetInt("MagnetLevel", 7);
        PlayerPrefs.SetInt("RocketLevel", 2);
        PlayerPrefs.SetInt("RocketChance", 5);
        Open();
        // A saved level of 7 is clamped to 5 when the shop opens; maxed items show MAX, can't be
        // bought and take no coins, and the product card shows "-" and "MAX!".
        Assert.Equal(5, PlayerPrefs.GetInt("MagnetLevel"));
        Assert.Equal(("MAX", "MAX", false), (Text("magnetUpg_tag"), Text("magnetUpg_DescrTMP"), On("magnetUpg_tagButton")));
        Assert.False(scene.Click(shop, "buyUpgMagnet"));
        Assert.Equal((5, 100000), (PlayerPrefs.GetInt("MagnetLevel"), PlayerPrefs.GetInt("TotalCoins")));
        Assert.Equal(("MAX", false), (Text("rocketChn_tag"), On("rocketChn_tagButton")));
        // The rocket upgrade at level 2 shows its next cost, 11000.
        Assert.Equal(("11000", true), (Text("rocketUpg_tag"), On("rocketUpg_tagButton")));
        Assert.Equal(("-", "MAX!", false), (Text("buyText"), Text("productDescrText"), On("BuyButton")));
        scene.Click(shop, "goToPageOnClick", "3");
        Wait(0.04f);
        Assert.Equal(("6%\n+ 2%", true), (Text("productDescrText"), On("BuyButton")));
        scene.Click(shop, "goToPageOnClick", "4");
        Wait(0.04f);
        Assert.Equal(("MAX!", false), (Text("productDescrText"), On("BuyButton")));
        // Lowering RocketChance to 1 while page 4 is shown updates its description within a frame.
        PlayerPrefs.SetInt("RocketChance", 1);
        Wait(0.02f);
        Assert.Equal("5%\n+ 1%", Text("productDescrText"));
        scene.Click(shop, "goToPageOnClick", "5");
        Wait(0.02f);
        Assert.Equal("4%\n+ 1%", Text("productDescrText"));
    }
}
