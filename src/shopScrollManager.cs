/*
 * Drives a shop screen. It reads purchase state, the coin balance and power-up levels from
 * PlayerPrefs, localizes labels into English or Turkish, and writes names, prices, level readouts
 * and button states into TextMeshPro fields. Start looks up iapMng, loads the balance and costs,
 * then getLang fills the localized strings and calls writeNamesAndDescriptions, which every
 * purchase method also calls afterwards to redraw. Coin-priced upgrades are paid here by editing
 * PlayerPrefs and animating the coin counter with countToInSeconds, while characters, the coin
 * doubler and coin packs go through iapMng. Each frame Update follows the scroll snap page through
 * checkPage and enables the single buy button only when that item is affordable, not maxed and the
 * snap has settled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Expects a charScrollManager on the same GameObject, which the character buttons fetch with
/// GetComponent. It also expects scene objects named "GUI Manager" and "IAP_Manager".
/// </summary>
public class shopScrollManager : MonoBehaviour
{

    /// <summary>
    /// Swapped onto charButton and itemsButton by the two section switchers to mark which tab is
    /// showing.
    /// </summary>
    [SerializeField]
    private Sprite buttonSpr_active, buttonSpr_inactive;

    [SerializeField]
    private Image charButton, itemsButton;

    /// <summary>
    /// Its CurrentPage drives checkPage, its _settled flag gates the buy button in Update, and
    /// goToPageOnClick moves it with GoToScreen.
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Extensions.HorizontalScrollSnap myScrollSnap;


    /// <summary>
    /// Single purchase button whose interactable state Update recomputes every frame while the
    /// scroll is on screen.
    /// </summary>
    [SerializeField]
    private Button buyButton;

    /// <summary>
    /// Filled by checkPage with the price, name and details of the item on the current scroll page.
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI buyText, productNameText, productDescrText;

    /// <summary>
    /// Copy of the TotalCoins preference, loaded in Start and resynchronized in Update whenever the
    /// stored value changes.
    /// </summary>
    private int currentCoins;
    /// <summary>
    /// Written by checkPage for the current page and read by Update. Pages 6 to 10 always set it
    /// true because they are paid through iapMng instead of coins.
    /// </summary>
    private bool isMoneyEnough;
    /// <summary>
    /// Coin prices derived from stored levels by getCosts. They must be recomputed after any level
    /// change, which every redraw does.
    /// </summary>
    private int magnetUpgCost, rocketUpgCost, shieldUpgCost, magnetChanceCost, rocketChanceCost, shieldChanceCost;

    /// <summary>
    /// Last page index read from the scroll snap: 0 to 5 are coin upgrades, 6 the coin doubler and
    /// 7 to 10 coin packs, matching the cases in checkPage.
    /// </summary>
    int page;

    /// <summary>
    /// Looked up in Awake; Update reads its isScrollOnScreen flag.
    /// </summary>
    guiManager guiMng;
    /// <summary>
    /// Looked up in Start and read both for localized price strings and to start in-app purchases.
    /// </summary>
    iapManager iapMng;

    /// <summary>
    /// Told to RefreshPowerupLevels after every coin-priced upgrade so it sees the new stored
    /// levels.
    /// </summary>
    [SerializeField]
    powerupManager powerupMng;

    /// <summary>
    /// Balance readout. Start writes the stored total into it, and countToInSeconds animates it
    /// after a purchase.
    /// </summary>
    [SerializeField]
    TextMeshProUGUI coinText;

    /// <summary>
    /// Panels toggled against each other by switchToCharSection and switchToItemsSection.
    /// </summary>
    [SerializeField]
    GameObject charSection, itemsSection;

    [Header("Environment")]
    [SerializeField]
    TextMeshProUGUI characters_btnTMP, items_btnTMP,
                    shopTitleTMP;

    [Header("Names")]
    [SerializeField]
    TextMeshProUGUI magnetUpg_TitleTMP,
                    shieldUpg_TitleTMP,
                    rocketUpg_TitleTMP,
                    magnetChn_TitleTMP,
                    shieldChn_TitleTMP,
                    rocketChn_TitleTMP,
                    coinDoubler_TitleTMP,
                    coinTier1_TitleTMP,
                    coinTier2_TitleTMP,
                    coinTier3_TitleTMP,
                    coinTier4_TitleTMP;

    [Header("Descriptions")]
    [SerializeField]
    TextMeshProUGUI pinguDescrTMP,
                    astroDescrTMP,
                    kittyDescrTMP,
                    ninjaDescrTMP,
                    beardDescrTMP,
                    dogDescrTMP,
                    zombieDescrTMP,
                    magnetUpg_DescrTMP,
                    shieldUpg_DescrTMP,
                    rocketUpg_DescrTMP,
                    magnetChn_DescrTMP,
                    shieldChn_DescrTMP,
                    rocketChn_DescrTMP,
                    coinDoubler_DescrTMP,
                    coinTier1_DescrTMP,
                    coinTier2_DescrTMP,
                    coinTier3_DescrTMP,
                    coinTier4_DescrTMP;

    /// <summary>
    /// Show "level n / 5" for each upgrade track, using the localized levelStr.
    /// </summary>
    [Header("Levels")]
    [SerializeField]
    TextMeshProUGUI magnetUpg_LevelTMP,
                    shieldUpg_LevelTMP,
                    rocketUpg_LevelTMP,
                    magnetChn_LevelTMP,
                    shieldChn_LevelTMP,
                    rocketChn_LevelTMP;

    /// <summary>
    /// These tags double as state labels. Apart from the four coin pack tags, each sits under a
    /// Button reached through transform.parent. writeNamesAndDescriptions sets both the tag text
    /// (price, select, selected or MAX) and that button's interactable flag.
    /// </summary>
    [Header("Price Tags")]
    [SerializeField]
    TextMeshProUGUI pingu_tag,
                    astro_tag,
                    kitty_tag,
                    ninja_tag,
                    beard_tag,
                    dog_tag,
                    zombie_tag,
                    magnetUpg_tag,
                    shieldUpg_tag,
                    rocketUpg_tag,
                    magnetChn_tag,
                    shieldChn_tag,
                    rocketChn_tag,
                    coinDoubler_tag,
                    coinTier1_tag,
                    coinTier2_tag,
                    coinTier3_tag,
                    coinTier4_tag;



    /// <summary>
    /// Active-language strings. getLang copies the _EN or _TR variant into each of these, and
    /// writeNamesAndDescriptions and checkPage read only these.
    /// </summary>
    string  shop_Title,
            characters, items,
            select, selected,
            magnetUpg_Title, shieldUpg_Title, rocketUpg_Title,
            magnetUpg_Descr, shieldUpg_Descr, rocketUpg_Descr,
            magnetChn_Title, shieldChn_Title, rocketChn_Title,
            coinDoubler_Title, coinTier1_Title, coinTier2_Title, coinTier3_Title, coinTier4_Title,
            coinDoubler_Descr, coinTier1_Descr, coinTier2_Descr, coinTier3_Descr, coinTier4_Descr,
            levelStr,
            pinguDescr, astroDescr, catDescr, ninjaDescr, beardDescr, dogDescr, zombieDescr;

    /// <summary>
    /// Character price text taken from iapMng on each redraw; one string is shown for every unowned
    /// character.
    /// </summary>
    string charPriceString;
    float coinsTier1Cost = 3.59f,
          coinsTier2Cost = 25.99f,
          coinsTier3Cost = 79.99f,
          coinsTier4Cost = 150.99f,
          coinDoublerCost = 3.59f;



    /// <summary>
    /// Localized source text in English and Turkish pairs; only getLang reads them.
    /// </summary>
    string  shop_Title_EN = "Shop", 
            shop_Title_TR = "Mağaza",
            characters_EN = "Characters", characters_TR = "Karakterler",
            items_EN = "Items", items_TR = "Ürünler",
            select_EN = "Select", select_TR = "Seç",
            selected_EN = "Selected", selected_TR = "Seçildi",
            pinguDescr_EN = "Pinguins can't fly, but they can hop!",
            astroDescr_EN = "His outfit can be useful in space but here it's just cool!",
            catDescr_EN = "People love a cute kitty :)",
            ninjaDescr_EN = "He's the master of stealth But his belt is eye-catching!",
            beardDescr_EN = "No one knows what he hides in his big old beard...",
            dogDescr_EN = "Sense of smell and loyalty to his puppies is all he got",
            zombieDescr_EN = "Found himself in the middle of traffic while seeking fresh flesh",

            pinguDescr_TR = "Penguenler uçamaz ama hoplayabilirler!",
            astroDescr_TR = "Kıyafeti uzayda işe yarayabilir ama burada sadece havalı",
            catDescr_TR = "Tatlış bir kediyi kim sevmez ki",
            ninjaDescr_TR = "Kemeri çok göze çarpıcı olmasa tam bir gizlilik ustasıdır",
            beardDescr_TR = "Koca sakalının içinde ne sakladığını kimse bilmez",
            dogDescr_TR = "Koku alma becerisi ve yavrularına sadakati ile tanınır",
            zombieDescr_TR = "Taze et ararken trafiğin ortasında kaldı",

            magnetUpg_Title_EN = "Upgrade Magnet", shieldUpg_Title_EN = "Upgrade Siren", rocketUpg_Title_EN = "Upgrade Rocket",
            magnetUpg_Descr_EN = "Magnetize longer", shieldUpg_Descr_EN = "Stay intouchable longer", rocketUpg_Descr_EN = "Fly further, get more points",

            magnetUpg_Title_TR = "Mıknatısı Yükselt", shieldUpg_Title_TR = "Sireni Yükselt", rocketUpg_Title_TR = "Roketi Yükselt",
            magnetUpg_Descr_TR = "Daha çekici ol!", shieldUpg_Descr_TR = "Trafiği daha uzun süre durdur!", rocketUpg_Descr_TR = "Daha ileriye uç, daha fazla skor yap",

            magnetChn_Title_EN = "Find magnets more often", shieldChn_Title_EN = "Find sirens more often", rocketChn_Title_EN = "Find rockets more often",
            magnetChn_Title_TR = "Mıknatıs bulma şansını artır", shieldChn_Title_TR = "Siren bulma şansını artır", rocketChn_Title_TR = "Roket bulma şansını artır",

            coinDoubler_Title_EN = "Coin Doubler",
            coinTier1_Title_EN = "1.000 Coins", coinTier2_Title_EN = "10.000 Coins", coinTier3_Title_EN = "40.000 Coins", coinTier4_Title_EN = "100.000 Coins",

            coinDoubler_Title_TR = "Altın katlayıcı",
            coinTier1_Title_TR = "1.000 Altın", coinTier2_Title_TR = "10.000 Altın", coinTier3_Title_TR = "40.000 Altın", coinTier4_Title_TR = "100.000 Altın",

            coinDoubler_Descr_EN = "Each coin you collect counts x2 (Forever)",
                coinTier1_Descr_EN = "Less is more", coinTier2_Descr_EN = "Decent to buy some awesome powerups", coinTier3_Descr_EN = "Upgrade your powerups and be more awesome",
                coinTier4_Descr_EN = "No one can tell you what to do with that\nserious amount of coins!",

            coinDoubler_Descr_TR = "Topladığın her altın x2 sayılır (Sonsuza kadar)",
                coinTier1_Descr_TR = "Azla yetinmeyi bilenlere", coinTier2_Descr_TR = "Harika özel güçler satın al", coinTier3_Descr_TR = "Özel güçlerini yükseltmek için ideal",
                coinTier4_Descr_TR = "Bu kadar çok altınla yapabileceklerini\nhayal etmek sana kalmış!",

                  levelStr_EN = "Level", levelStr_TR = "Seviye"
            ;



    // Start is called before the first frame update
    void Start()
    {
        // Awake has already run, so guiMng is set. iapMng must be found here before getLang,
        // because writeNamesAndDescriptions reads its price strings.
        iapMng = GameObject.Find("IAP_Manager").GetComponent<iapManager>();
        // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install starts with a zero
        // balance and every level at 0.
        currentCoins = PlayerPrefs.GetInt("TotalCoins");
        coinText.text = PlayerPrefs.GetInt("TotalCoins").ToString();
        // Fills the cost fields that checkPage reads; writeNamesAndDescriptions recomputes them as
        // well.
        getCosts();
        getLang();
    }

    /// <summary>
    /// Selects the language from the Language preference, copies the matching string set into the
    /// active fields, then redraws everything. Only "en" and "tr" are handled. Any other value,
    /// including an unset key, assigns nothing, so the fields keep their previous values, which are
    /// null before the first matching call. Because it is public, it can be called again after the
    /// preference changes to relabel the shop in place.
    /// </summary>
    public void getLang()
    {
        switch (PlayerPrefs.GetString("Language"))
        {
            case "en":
                shop_Title = shop_Title_EN;

                characters = characters_EN;
                items = items_EN;
                select = select_EN;
                selected = selected_EN;

                pinguDescr = pinguDescr_EN;
                astroDescr = astroDescr_EN;
                catDescr = catDescr_EN;
                ninjaDescr = ninjaDescr_EN;
                beardDescr = beardDescr_EN;
                dogDescr = dogDescr_EN;
                zombieDescr = zombieDescr_EN;

                magnetUpg_Title = magnetUpg_Title_EN;
                shieldUpg_Title = shieldUpg_Title_EN;
                rocketUpg_Title = rocketUpg_Title_EN;

                magnetUpg_Descr = magnetUpg_Descr_EN;
                shieldUpg_Descr = shieldUpg_Descr_EN;
                rocketUpg_Descr = rocketUpg_Descr_EN;

                magnetChn_Title = magnetChn_Title_EN;
                shieldChn_Title = shieldChn_Title_EN;
                rocketChn_Title = rocketChn_Title_EN;

                coinDoubler_Title = coinDoubler_Title_EN;
                coinTier1_Title = coinTier1_Title_EN;
                coinTier2_Title = coinTier2_Title_EN;
                coinTier3_Title = coinTier3_Title_EN;
                coinTier4_Title = coinTier4_Title_EN;

                coinDoubler_Descr = coinDoubler_Descr_EN;
                coinTier1_Descr = coinTier1_Descr_EN;
                coinTier2_Descr = coinTier2_Descr_EN;
                coinTier3_Descr = coinTier3_Descr_EN;
                coinTier4_Descr = coinTier4_Descr_EN;

                levelStr = levelStr_EN;

                break;

            case "tr":

                shop_Title = shop_Title_TR;

                characters = characters_TR;
                items = items_TR;
                select = select_TR;
                selected = selected_TR;

                pinguDescr = pinguDescr_TR;
                astroDescr = astroDescr_TR;
                catDescr = catDescr_TR;
                ninjaDescr = ninjaDescr_TR;
                beardDescr = beardDescr_TR;
                dogDescr = dogDescr_TR;
                zombieDescr = zombieDescr_TR;

                magnetUpg_Title = magnetUpg_Title_TR;
                shieldUpg_Title = shieldUpg_Title_TR;
                rocketUpg_Title = rocketUpg_Title_TR;

                magnetUpg_Descr = magnetUpg_Descr_TR;
                shieldUpg_Descr = shieldUpg_Descr_TR;
                rocketUpg_Descr = rocketUpg_Descr_TR;

                magnetChn_Title = magnetChn_Title_TR;
                shieldChn_Title = shieldChn_Title_TR;
                rocketChn_Title = rocketChn_Title_TR;

                coinDoubler_Title = coinDoubler_Title_TR;
                coinTier1_Title = coinTier1_Title_TR;
                coinTier2_Title = coinTier2_Title_TR;
                coinTier3_Title = coinTier3_Title_TR;
                coinTier4_Title = coinTier4_Title_TR;

                coinDoubler_Descr = coinDoubler_Descr_TR;
                coinTier1_Descr = coinTier1_Descr_TR;
                coinTier2_Descr = coinTier2_Descr_TR;
                coinTier3_Descr = coinTier3_Descr_TR;
                coinTier4_Descr = coinTier4_Descr_TR;


                levelStr = levelStr_TR;

                break;
        }

        // Runs for every language value, so the redraw happens even when no case matched.
        writeNamesAndDescriptions();

    }


    /// <summary>
    /// Prices rise linearly with the stored level: base plus level times step, with a step of 3000
    /// per upgrade level and 4000 per chance level. For example, MagnetLevel 2 gives 1000 + 2 *
    /// 3000 = 7000, and RocketChance 3 gives 11000 + 3 * 4000 = 23000. It only reads preferences,
    /// so it must run again after any level is changed.
    /// </summary>
    void getCosts()
    {

        magnetUpgCost = 1000 + PlayerPrefs.GetInt("MagnetLevel") * 3000;
        rocketUpgCost = 5000 + PlayerPrefs.GetInt("RocketLevel") * 3000;
        shieldUpgCost = 3000 + PlayerPrefs.GetInt("ShieldLevel") * 3000;

        magnetChanceCost = 7000 + PlayerPrefs.GetInt("MagnetChance") * 4000;
        rocketChanceCost = 11000 + PlayerPrefs.GetInt("RocketChance") * 4000;
        shieldChanceCost = 9000 + PlayerPrefs.GetInt("ShieldChance") * 4000;

    }

    /// <summary>
    /// Redraws every label and tag in the shop from the stored preferences and the active-language
    /// fields, and sets the interactable flag of each tag's parent Button. It is called after every
    /// purchase, by getLang, and from Update while any IAP price text is still empty. It also
    /// writes any upgrade or chance level above 5 back to 5 in PlayerPrefs. It needs iapMng, so it
    /// cannot run before Start has looked that up.
    /// </summary>
    public void writeNamesAndDescriptions()
    {
        // Reread on each call so price text that iapMng supplies later still reaches the tags.
        charPriceString = iapMng.charPriceStr;

        // Pingu has no ownership key and is available without purchase. SelectedChar holds the
        // index 0 to 6 that the buyChar methods pass to charSelected.
        if (PlayerPrefs.GetInt("SelectedChar") == 0)
        {
            pingu_tag.SetText(selected);
            pingu_tag.transform.parent.GetComponent<Button>().interactable = false;
        }

        else
        {
            pingu_tag.transform.parent.GetComponent<Button>().interactable = true;
            pingu_tag.SetText(select);
        }


        // Each other character has three states. Not owned (key 0) shows the price and leaves the
        // button's interactable flag as it was. Owned and selected shows the selected label with
        // the button disabled. Owned but not selected shows the select label with the button
        // enabled.
        if (PlayerPrefs.GetInt("CharAstro") == 0)
        {
            astro_tag.SetText(charPriceString);
        }

        else if (PlayerPrefs.GetInt("SelectedChar") == 1)
        {
            astro_tag.SetText(selected);
            astro_tag.transform.parent.GetComponent<Button>().interactable = false;
        }

        else
        {
            astro_tag.transform.parent.GetComponent<Button>().interactable = true;
            astro_tag.SetText(select);
        }



        // Same three-state pattern with index 2; the key here is CharCat while the fields are
        // named kitty.
        if (PlayerPrefs.GetInt("CharCat") == 0)
        {
            kitty_tag.SetText(charPriceString);
        }

        else if (PlayerPrefs.GetInt("SelectedChar") == 2)
        {
            kitty_tag.SetText(selected);
            kitty_tag.transform.parent.GetComponent<Button>().interactable = false;
        }

        else
        {
            kitty_tag.transform.parent.GetComponent<Button>().interactable = true;
            kitty_tag.SetText(select);
        }



        if (PlayerPrefs.GetInt("CharNinja") == 0)
        {
            ninja_tag.SetText(charPriceString);
        }

        else if (PlayerPrefs.GetInt("SelectedChar") == 3)
        {
            ninja_tag.SetText(selected);
            ninja_tag.transform.parent.GetComponent<Button>().interactable = false;
        }

        else
        {
            ninja_tag.transform.parent.GetComponent<Button>().interactable = true;
            ninja_tag.SetText(select);
        }



        if (PlayerPrefs.GetInt("CharBeard") == 0)
        {
            beard_tag.SetText(charPriceString);
        }

        else if (PlayerPrefs.GetInt("SelectedChar") == 4)
        {
            beard_tag.SetText(selected);
            beard_tag.transform.parent.GetComponent<Button>().interactable = false;
        }

        else
        {
            beard_tag.transform.parent.GetComponent<Button>().interactable = true;
            beard_tag.SetText(select);
        }



        if (PlayerPrefs.GetInt("CharDog") == 0)
        {
            dog_tag.SetText(charPriceString);
        }

        else if (PlayerPrefs.GetInt("SelectedChar") == 5)
        {
            dog_tag.SetText(selected);
            dog_tag.transform.parent.GetComponent<Button>().interactable = false;
        }

        else
        {
            dog_tag.transform.parent.GetComponent<Button>().interactable = true;
            dog_tag.SetText(select);
        }



        // Index 6 is the last character. A SelectedChar value outside 0 to 6 leaves every owned
        // character showing select.
        if (PlayerPrefs.GetInt("CharZombie") == 0)
        {
            zombie_tag.SetText(charPriceString);
        }

        else if (PlayerPrefs.GetInt("SelectedChar") == 6)
        {
            zombie_tag.SetText(selected);
            zombie_tag.transform.parent.GetComponent<Button>().interactable = false;
        }

        else
        {
            zombie_tag.transform.parent.GetComponent<Button>().interactable = true;
            zombie_tag.SetText(select);
        }



        // CoinDoubler 1 marks it bought. From then on the tag shows MAX and its button is
        // disabled.
        if (PlayerPrefs.GetInt("CoinDoubler") == 0)
        {
            coinDoubler_tag.SetText(iapMng.doublerPriceStr);
            coinDoubler_tag.transform.parent.GetComponent<Button>().interactable = true;
        }

        else
        {
            coinDoubler_tag.SetText("MAX");
            coinDoubler_tag.transform.parent.GetComponent<Button>().interactable = false;
        }






        // Descriptions and coin pack prices are rewritten on every call, so a language change
        // takes effect.
        pinguDescrTMP.SetText(pinguDescr);
        astroDescrTMP.SetText(astroDescr);
        kittyDescrTMP.SetText(catDescr);
        ninjaDescrTMP.SetText(ninjaDescr);
        beardDescrTMP.SetText(beardDescr);
        dogDescrTMP.SetText(dogDescr);
        zombieDescrTMP.SetText(zombieDescr);


        coinTier1_tag.SetText(iapMng.tier1PriceStr);
        coinTier2_tag.SetText(iapMng.tier2PriceStr);
        coinTier3_tag.SetText(iapMng.tier3PriceStr);
        coinTier4_tag.SetText(iapMng.tier4PriceStr);


        // Refreshes costs from the current levels before the affordability checks below, so a
        // level just bought is already priced at its next step.
        getCosts();

        // A local read of the balance, so these checks see the value a buy method just stored,
        // even before Update resyncs the field.
        int currentCoins = PlayerPrefs.GetInt("TotalCoins");

        Debug.Log(PlayerPrefs.GetInt("TotalCoins"));
        Debug.Log(rocketUpgCost);



        // Each upgrade and chance button is enabled only when the balance covers its current cost;
        // for example, 6999 coins against a 7000 magnet cost disables it. The max-level blocks
        // further down may disable it again.
        if (currentCoins >= magnetUpgCost)
            magnetUpg_tag.transform.parent.GetComponent<Button>().interactable = true;
        else
            magnetUpg_tag.transform.parent.GetComponent<Button>().interactable = false;

        if (currentCoins >= rocketUpgCost)
            rocketUpg_tag.transform.parent.GetComponent<Button>().interactable = true;
        else
            rocketUpg_tag.transform.parent.GetComponent<Button>().interactable = false;

        if (currentCoins >= shieldUpgCost)
            shieldUpg_tag.transform.parent.GetComponent<Button>().interactable = true;
        else
            shieldUpg_tag.transform.parent.GetComponent<Button>().interactable = false;




        if (currentCoins >= magnetChanceCost)
            magnetChn_tag.transform.parent.GetComponent<Button>().interactable = true;
        else
            magnetChn_tag.transform.parent.GetComponent<Button>().interactable = false;

        if (currentCoins >= rocketChanceCost)
            rocketChn_tag.transform.parent.GetComponent<Button>().interactable = true;
        else
            rocketChn_tag.transform.parent.GetComponent<Button>().interactable = false;

        if (currentCoins >= shieldChanceCost)
            shieldChn_tag.transform.parent.GetComponent<Button>().interactable = true;
        else
            shieldChn_tag.transform.parent.GetComponent<Button>().interactable = false;






        // Prices are drawn now and overwritten with MAX below for tracks that reached the cap.
        magnetUpg_tag.SetText(magnetUpgCost.ToString());
        rocketUpg_tag.SetText(rocketUpgCost.ToString());
        shieldUpg_tag.SetText(shieldUpgCost.ToString());

        magnetChn_tag.SetText(magnetChanceCost.ToString());
        rocketChn_tag.SetText(rocketChanceCost.ToString());
        shieldChn_tag.SetText(shieldChanceCost.ToString());


        shopTitleTMP.SetText(shop_Title);

        characters_btnTMP.SetText(characters);
        items_btnTMP.SetText(items);

        magnetUpg_TitleTMP.SetText(magnetUpg_Title);
        rocketUpg_TitleTMP.SetText(rocketUpg_Title);
        shieldUpg_TitleTMP.SetText(shieldUpg_Title);

        magnetUpg_DescrTMP.SetText(magnetUpg_Descr);
        rocketUpg_DescrTMP.SetText(rocketUpg_Descr);
        shieldUpg_DescrTMP.SetText(shieldUpg_Descr);

        magnetChn_TitleTMP.SetText(magnetChn_Title);
        rocketChn_TitleTMP.SetText(rocketChn_Title);
        shieldChn_TitleTMP.SetText(shieldChn_Title);



        // Level 5 is the cap for all six tracks. A stored value above 5 is written back as 5, and
        // the tag, button and description switch to MAX. These blocks run after the affordability
        // checks, so MAX wins over an affordable price.
        if (PlayerPrefs.GetInt("MagnetLevel") >= 5)
        {
            PlayerPrefs.SetInt("MagnetLevel", 5);
            magnetUpg_tag.SetText("MAX");
            magnetUpg_tag.transform.parent.GetComponent<Button>().interactable = false;
            magnetUpg_DescrTMP.SetText("MAX");
        }

        if (PlayerPrefs.GetInt("RocketLevel") >= 5)
        {
            PlayerPrefs.SetInt("RocketLevel", 5);
            rocketUpg_tag.SetText("MAX");
            rocketUpg_tag.transform.parent.GetComponent<Button>().interactable = false;
            rocketUpg_DescrTMP.SetText("MAX");
        }

        if (PlayerPrefs.GetInt("ShieldLevel") >= 5)
        {
            PlayerPrefs.SetInt("ShieldLevel", 5);
            shieldUpg_tag.SetText("MAX");
            shieldUpg_tag.transform.parent.GetComponent<Button>().interactable = false;
            shieldUpg_DescrTMP.SetText("MAX");
        }



        // Below the cap, the description shows the current and next spawn chance. Magnet starts at
        // 4% and gains 2% per level, so MagnetChance 2 shows 8% --> 10%, with the next value
        // tinted by a TextMeshPro color tag.
        if (PlayerPrefs.GetInt("MagnetChance") >= 5)
        {
            PlayerPrefs.SetInt("MagnetChance", 5);
            magnetChn_tag.SetText("MAX");
            magnetChn_tag.transform.parent.GetComponent<Button>().interactable = false;
            magnetChn_DescrTMP.SetText("MAX");
        }
        else
            magnetChn_DescrTMP.SetText(4 + (2 * PlayerPrefs.GetInt("MagnetChance")) + "%  -->  <color=#00ffffff>" + (6 + (2 * PlayerPrefs.GetInt("MagnetChance"))) + "%</color>");




        // Rocket chance starts at 4% and gains 1% per level; RocketChance 3 shows 7% --> 8%.
        if (PlayerPrefs.GetInt("RocketChance") >= 5)
        {
            PlayerPrefs.SetInt("RocketChance", 5);
            rocketChn_tag.SetText("MAX");
            rocketChn_tag.transform.parent.GetComponent<Button>().interactable = false;
            rocketChn_DescrTMP.SetText("MAX");
        }
        else
            rocketChn_DescrTMP.SetText(4 + PlayerPrefs.GetInt("RocketChance") + "%  -->  <color=#00ffffff>" + (5 + PlayerPrefs.GetInt("RocketChance")) + "%</color>");




        // Shield chance starts at 3% and gains 1% per level; ShieldChance 0 shows 3% --> 4%.
        if (PlayerPrefs.GetInt("ShieldChance") >= 5)
        {
            PlayerPrefs.SetInt("ShieldChance", 5);
            shieldChn_tag.SetText("MAX");
            shieldChn_tag.transform.parent.GetComponent<Button>().interactable = false;
            shieldChn_DescrTMP.SetText("MAX");
        }
        else
            shieldChn_DescrTMP.SetText(3 + PlayerPrefs.GetInt("ShieldChance") + "%  -->  <color=#00ffffff>" + (4 + PlayerPrefs.GetInt("ShieldChance")) + "%</color>");



        // Level lines read like "Level 3 / 5" and use the clamped values written just above.
        magnetUpg_LevelTMP.SetText(levelStr + " " + PlayerPrefs.GetInt("MagnetLevel") + " / 5");
        rocketUpg_LevelTMP.SetText(levelStr + " " + PlayerPrefs.GetInt("RocketLevel") + " / 5");
        shieldUpg_LevelTMP.SetText(levelStr + " " + PlayerPrefs.GetInt("ShieldLevel") + " / 5");

        magnetChn_LevelTMP.SetText(levelStr + " " + PlayerPrefs.GetInt("MagnetChance") + " / 5");
        rocketChn_LevelTMP.SetText(levelStr + " " + PlayerPrefs.GetInt("RocketChance") + " / 5");
        shieldChn_LevelTMP.SetText(levelStr + " " + PlayerPrefs.GetInt("ShieldChance") + " / 5");



        coinDoubler_TitleTMP.SetText(coinDoubler_Title);
        coinTier1_TitleTMP.SetText(coinTier1_Title);
        coinTier2_TitleTMP.SetText(coinTier2_Title);
        coinTier3_TitleTMP.SetText(coinTier3_Title);
        coinTier4_TitleTMP.SetText(coinTier4_Title);

        coinDoubler_DescrTMP.SetText(coinDoubler_Descr);
        coinTier1_DescrTMP.SetText(coinTier1_Descr);
        coinTier2_DescrTMP.SetText(coinTier2_Descr);
        coinTier3_DescrTMP.SetText(coinTier3_Descr);
        coinTier4_DescrTMP.SetText(coinTier4_Descr);



    }

    /// <summary>
    /// Coroutine that animates an integer label from one value to another over roughly the given
    /// seconds after a delay. Each frame it adds deltaTime / seconds to a progress factor, sets the
    /// label to from + (to - from) * factor, rounds toward the target (ceiling counting up, floor
    /// counting down), clamps at to, then waits for the end of the frame. For example, from 10000
    /// to 3000 over 1 s with 0.02 s frames shows 9860 first and reaches 3000 after about 50 frames.
    /// When from equals to, the loop never runs.
    /// </summary>
    public IEnumerator countToInSeconds(float delay, string preString, TextMeshProUGUI textObject, int from, int to, float seconds)
    {
        // The starting value is written without preString; only frames inside the loops add it.
        textObject.text = from.ToString();
        yield return new WaitForSeconds(delay);
        float value = from;
        float multiplier = 0;

        if (from < to)
        {
            for (int i = from; value < to; i++)
            {
                multiplier += Time.deltaTime / seconds;
                value = Mathf.CeilToInt(from + ((to - from) * multiplier));

                // Clamps the last step so a large frame time never overshoots to, which also ends
                // the loop.
                if (value >= to)
                {
                    value = to;
                }

                textObject.text = preString + value.ToString();
                yield return new WaitForEndOfFrame();
            }
        }

        else
        {
            for (int i = from; value > to; i++)
            {
                multiplier += Time.deltaTime / seconds;
                value = Mathf.FloorToInt(from + ((to - from) * multiplier));

                // Mirror of the upward clamp for counting down.
                if (value <= to)
                {
                    value = to;
                }

                textObject.text = preString + value.ToString();
                yield return new WaitForEndOfFrame();
            }
        }
    }


    /// <summary>
    /// Runs before Start, so guiMng is set before the first Update reads isScrollOnScreen. It needs
    /// a scene object named exactly "GUI Manager".
    /// </summary>
    private void Awake()
    {
        guiMng = GameObject.Find("GUI Manager").GetComponent<guiManager>();
    }

    /// <summary>
    /// Reads the scroll snap's current page and fills the buy panel for it: price, name,
    /// description, and isMoneyEnough for Update. Coin items compare the stored balance to their
    /// cost and switch to a dash price with MAX! once the level reaches 5. IAP items report enough
    /// money and show iapMng's price string. A page outside 0 to 10 matches no case and leaves the
    /// panel and isMoneyEnough as they were.
    /// </summary>
    void checkPage()
    {
        if (page != myScrollSnap.CurrentPage)
        {
            page = myScrollSnap.CurrentPage;
        }

        switch (page)
        {
            case 0: //Magnet upgrade
                if (PlayerPrefs.GetInt("TotalCoins") >= magnetUpgCost)
                    isMoneyEnough = true;
                else isMoneyEnough = false;

                buyText.text = magnetUpgCost.ToString();
                productNameText.text = magnetUpg_Title;
                // Upgrade details read like "Level 2/5", then the description, then a fixed
                // per-level gain.
                productDescrText.text = levelStr + " " + PlayerPrefs.GetInt("MagnetLevel") + "/5\n" + magnetUpg_Descr + "\n+2s";

                if (PlayerPrefs.GetInt("MagnetLevel") >= 5)
                {
                    buyText.text = "-";
                    productDescrText.text = "MAX!";
                }
                break;


            case 1: //Rocket upgrade
                if (PlayerPrefs.GetInt("TotalCoins") >= rocketUpgCost)
                    isMoneyEnough = true;
                else isMoneyEnough = false;

                buyText.text = rocketUpgCost.ToString();
                productNameText.text = rocketUpg_Title;
                productDescrText.text = levelStr + " " + PlayerPrefs.GetInt("RocketLevel") + "/5\n" + rocketUpg_Descr + "\n+500";

                if (PlayerPrefs.GetInt("RocketLevel") >= 5)
                {
                    buyText.text = "-";
                    productDescrText.text = "MAX!";
                }
                break;


            case 2: //Shield upgrade
                if (PlayerPrefs.GetInt("TotalCoins") >= shieldUpgCost)
                    isMoneyEnough = true;
                else isMoneyEnough = false;

                buyText.text = shieldUpgCost.ToString();
                productNameText.text = shieldUpg_Title;
                productDescrText.text = levelStr + " " + PlayerPrefs.GetInt("ShieldLevel") + "/5\n" + shieldUpg_Descr + "\n+2s";

                if (PlayerPrefs.GetInt("ShieldLevel") >= 5)
                {
                    buyText.text = "-";
                    productDescrText.text = "MAX!";
                }
                break;


            case 3: //Magnet chance
                if (PlayerPrefs.GetInt("TotalCoins") >= magnetChanceCost)
                    isMoneyEnough = true;
                else isMoneyEnough = false;

                buyText.text = magnetChanceCost.ToString();
                productNameText.text = magnetChn_Title;
                // Uses the same 4% + 2% per level formula as the list; MagnetChance 1 shows 6% and
                // "+ 2%".
                productDescrText.text = (4 + (2 * PlayerPrefs.GetInt("MagnetChance"))) + "%\n+ 2%";
                if (PlayerPrefs.GetInt("MagnetChance") >= 5)
                {
                    buyText.text = "-";
                    productDescrText.text = "MAX!";
                }
                break;


            case 4: //Rocket chance
                if (PlayerPrefs.GetInt("TotalCoins") >= rocketChanceCost)
                    isMoneyEnough = true;
                else isMoneyEnough = false;

                buyText.text = rocketChanceCost.ToString();
                productNameText.text = rocketChn_Title;
                productDescrText.text = (4 + PlayerPrefs.GetInt("RocketChance")) + "%\n+ 1%";
                if (PlayerPrefs.GetInt("RocketChance") >= 5)
                {
                    buyText.text = "-";
                    productDescrText.text = "MAX!";
                }
                break;

            case 5: //Shield chance
                if (PlayerPrefs.GetInt("TotalCoins") >= shieldChanceCost)
                    isMoneyEnough = true;
                else isMoneyEnough = false;

                buyText.text = shieldChanceCost.ToString();
                productNameText.text = shieldChn_Title;
                productDescrText.text = (3 + PlayerPrefs.GetInt("ShieldChance")) + "%\n+ 1%";
                if (PlayerPrefs.GetInt("ShieldChance") >= 5)
                {
                    buyText.text = "-";
                    productDescrText.text = "MAX!";
                }
                break;

            case 6: //Coin Doubler

                // Bought with real money through iapMng, so the coin balance is not consulted.
                // Update disables the button once CoinDoubler is 1.
                isMoneyEnough = true;


                buyText.text = iapMng.doublerPriceStr;
                productNameText.text = coinDoubler_Title;
                productDescrText.text = coinDoubler_Descr;

                // Once owned, only the price text changes to MAX!; the name and description stay.
                if (PlayerPrefs.GetInt("CoinDoubler") == 1)
                {
                    buyText.text = "MAX!";
                }

                break;

            // Coin packs have no owned state and stay purchasable.
            case 7: //Coins tier1

                isMoneyEnough = true;

                buyText.text = iapMng.tier1PriceStr;
                productNameText.text = coinTier1_Title;
                productDescrText.text = coinTier1_Descr;

                break;


            case 8: //Coins tier2

                isMoneyEnough = true;

                buyText.text = iapMng.tier2PriceStr;
                productNameText.text = coinTier2_Title;
                productDescrText.text = coinTier2_Descr;

                break;


            case 9: //Coins tier3

                isMoneyEnough = true;

                buyText.text = iapMng.tier3PriceStr;
                productNameText.text = coinTier3_Title;
                productDescrText.text = coinTier3_Descr;

                break;


            case 10: //Coins tier4

                isMoneyEnough = true;


                buyText.text = iapMng.tier4PriceStr;
                productNameText.text = coinTier4_Title;
                productDescrText.text = coinTier4_Descr;

                break;


        }

    }


    /// <summary>
    /// Pingu needs no purchase, so this only selects index 0 through charScrollManager and redraws
    /// the tags.
    /// </summary>
    public void buyCharPingu()
    {
        charScrollManager charManager = GetComponent<charScrollManager>();

        charManager.charSelected(0);

        writeNamesAndDescriptions();
    }

    /// <summary>
    /// Selects Astro (index 1) when CharAstro is 1; otherwise starts its in-app purchase through
    /// iapMng. The redraw right after reflects whatever the stored keys hold at that moment.
    /// </summary>
    public void buyCharAstro()
    {

        charScrollManager charManager = GetComponent<charScrollManager>();

        if (PlayerPrefs.GetInt("CharAstro") == 1)
        {
            charManager.charSelected(1);
        }

        else
            iapMng.BuyCharAstro();

        writeNamesAndDescriptions();
    }

    /// <summary>
    /// Same select-or-buy pattern for index 2, keyed by CharCat.
    /// </summary>
    public void buyCharKitty()
    {

        charScrollManager charManager = GetComponent<charScrollManager>();

        if (PlayerPrefs.GetInt("CharCat") == 1)
        {
            charManager.charSelected(2);
        }

        else
            iapMng.BuyCharCat();


        writeNamesAndDescriptions();
    }

    /// <summary>
    /// Same select-or-buy pattern for index 3, keyed by CharNinja.
    /// </summary>
    public void buyCharNinja()
    {

        charScrollManager charManager = GetComponent<charScrollManager>();

        if (PlayerPrefs.GetInt("CharNinja") == 1)
        {
            charManager.charSelected(3);
        }

        else
            iapMng.BuyCharNinja();

        writeNamesAndDescriptions();
    }

    /// <summary>
    /// Same select-or-buy pattern for index 4, keyed by CharBeard.
    /// </summary>
    public void buyCharBeard()
    {

        charScrollManager charManager = GetComponent<charScrollManager>();

        if (PlayerPrefs.GetInt("CharBeard") == 1)
        {
            charManager.charSelected(4);
        }

        else
            iapMng.BuyCharBeard();

        writeNamesAndDescriptions();
    }

    /// <summary>
    /// Same select-or-buy pattern for index 5, keyed by CharDog.
    /// </summary>
    public void buyCharDog()
    {

        charScrollManager charManager = GetComponent<charScrollManager>();

        if (PlayerPrefs.GetInt("CharDog") == 1)
        {
            charManager.charSelected(5);
        }

        else
            iapMng.BuyCharDog();

        writeNamesAndDescriptions();
    }

    /// <summary>
    /// Same select-or-buy pattern for index 6, keyed by CharZombie.
    /// </summary>
    public void buyCharZombie()
    {

        charScrollManager charManager = GetComponent<charScrollManager>();

        if (PlayerPrefs.GetInt("CharZombie") == 1)
        {
            charManager.charSelected(6);
        }

        else
            iapMng.BuyCharZombie();

        writeNamesAndDescriptions();
    }



    /// <summary>
    /// Pays for one magnet upgrade level with coins. It raises MagnetLevel by one and subtracts the
    /// cost computed for the old level: level 2 costs 7000, so 10000 coins become 3000 and the
    /// level becomes 3. Callers must ensure the balance covers magnetUpgCost and the level is below
    /// 5, as the interactable states set by writeNamesAndDescriptions and Update do.
    /// </summary>
    public void buyUpgMagnet()
    {
        // Balance before payment, captured as the starting point for the counter animation.
        int currentCoins = PlayerPrefs.GetInt("TotalCoins");

        PlayerPrefs.SetInt("MagnetLevel", PlayerPrefs.GetInt("MagnetLevel") + 1);
        powerupMng.RefreshPowerupLevels();

        // magnetUpgCost still holds the price for the old level here, because getCosts runs only
        // afterwards.
        PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - magnetUpgCost);

        // Animates coinText from the old balance to the new one over one second after a 0.1 s
        // delay.
        StartCoroutine(countToInSeconds(0.1f, string.Empty, coinText, currentCoins, PlayerPrefs.GetInt("TotalCoins"), 1f));


        // Recomputes costs for the new level before the redraw, so tags and affordability use the
        // next price.
        getCosts();
        powerupMng.RefreshPowerupLevels();
        writeNamesAndDescriptions();
    }

    /// <summary>
    /// Same flow as buyUpgMagnet for RocketLevel; at level 0 it charges 5000 and the next price
    /// becomes 8000.
    /// </summary>
    public void buyUpgRocket()
    {
        int currentCoins = PlayerPrefs.GetInt("TotalCoins");

        PlayerPrefs.SetInt("RocketLevel", PlayerPrefs.GetInt("RocketLevel") + 1);
        powerupMng.RefreshPowerupLevels();

        PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - rocketUpgCost);

        StartCoroutine(countToInSeconds(0.1f, string.Empty, coinText, currentCoins, PlayerPrefs.GetInt("TotalCoins"), 1f));

        getCosts();
        powerupMng.RefreshPowerupLevels();
        writeNamesAndDescriptions();

    }

    /// <summary>
    /// Same flow for ShieldLevel, which the shop labels as the siren; at level 1 it charges 3000 +
    /// 3000 = 6000.
    /// </summary>
    public void buyUpgSiren()
    {
        int currentCoins = PlayerPrefs.GetInt("TotalCoins");

        PlayerPrefs.SetInt("ShieldLevel", PlayerPrefs.GetInt("ShieldLevel") + 1);
        powerupMng.RefreshPowerupLevels();

        PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - shieldUpgCost);

        StartCoroutine(countToInSeconds(0.1f, string.Empty, coinText, currentCoins, PlayerPrefs.GetInt("TotalCoins"), 1f));

        getCosts();
        powerupMng.RefreshPowerupLevels();
        writeNamesAndDescriptions();

    }



    /// <summary>
    /// Raises MagnetChance by one and charges magnetChanceCost for the old level (7000 at level 0).
    /// It then animates the balance and recomputes costs, so the next price is 11000. It has the
    /// same preconditions as the upgrade purchases.
    /// </summary>
    public void buyChnMagnet()
    {
        int currentCoins = PlayerPrefs.GetInt("TotalCoins");

        PlayerPrefs.SetInt("MagnetChance", PlayerPrefs.GetInt("MagnetChance") + 1);

        PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - magnetChanceCost);

        StartCoroutine(countToInSeconds(0.1f, string.Empty, coinText, currentCoins, PlayerPrefs.GetInt("TotalCoins"), 1f));

        getCosts();
        powerupMng.RefreshPowerupLevels();
        writeNamesAndDescriptions();
    }

    /// <summary>
    /// Same flow for RocketChance; at level 1 it charges 11000 + 4000 = 15000.
    /// </summary>
    public void buyChnRocket()
    {
        int currentCoins = PlayerPrefs.GetInt("TotalCoins");

        PlayerPrefs.SetInt("RocketChance", PlayerPrefs.GetInt("RocketChance") + 1);

        PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - rocketChanceCost);

        StartCoroutine(countToInSeconds(0.1f, string.Empty, coinText, currentCoins, PlayerPrefs.GetInt("TotalCoins"), 1f));

        getCosts();
        powerupMng.RefreshPowerupLevels();
        writeNamesAndDescriptions();
    }

    /// <summary>
    /// Same flow for ShieldChance; at level 2 it charges 9000 + 8000 = 17000.
    /// </summary>
    public void buyChnSiren()
    {
        int currentCoins = PlayerPrefs.GetInt("TotalCoins");

        PlayerPrefs.SetInt("ShieldChance", PlayerPrefs.GetInt("ShieldChance") + 1);

        PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - shieldChanceCost);

        StartCoroutine(countToInSeconds(0.1f, string.Empty, coinText, currentCoins, PlayerPrefs.GetInt("TotalCoins"), 1f));

        getCosts();
        powerupMng.RefreshPowerupLevels();
        writeNamesAndDescriptions();
    }

    /// <summary>
    /// Starts the in-app purchase through iapMng and redraws at once. The tag shows MAX once the
    /// CoinDoubler preference reads 1 at a redraw.
    /// </summary>
    public void buyCoinDoubler()
    {
        iapMng.BuyCoinDoubler();
        writeNamesAndDescriptions();
    }

    /// <summary>
    /// Coin packs go through iapMng and do not change the balance here. Update resyncs currentCoins
    /// when TotalCoins changes.
    /// </summary>
    public void buyCoins_tier1()
    {
        iapMng.BuyCoinsTier1();
        writeNamesAndDescriptions();
    }

    public void buyCoins_tier2()
    {
        iapMng.BuyCoinsTier2();
        writeNamesAndDescriptions();
    }

    public void buyCoins_tier3()
    {
        iapMng.BuyCoinsTier3();
        writeNamesAndDescriptions();
    }

    public void buyCoins_tier4()
    {
        iapMng.BuyCoinsTier4();
        writeNamesAndDescriptions();
    }




    // Update is called once per frame
    void Update()
    {

        // Redraws every frame while any IAP price tag or the character price string is empty, so
        // prices that iapMng provides after Start still appear. Once all are filled, these redraws
        // stop.
        if (
            coinDoubler_tag.text == string.Empty ||
            coinTier1_tag.text == string.Empty ||
            coinTier2_tag.text == string.Empty ||
            coinTier3_tag.text == string.Empty ||
            coinTier4_tag.text == string.Empty ||
            charPriceString == string.Empty
            )
            writeNamesAndDescriptions();

        // All buy-panel logic runs only while guiMng reports the scroll view on screen.
        if (guiMng.isScrollOnScreen)
        {
            checkPage();
            // Keeps the cached balance in step with purchases made through iapMng or the buy
            // methods.
            if (PlayerPrefs.GetInt("TotalCoins") != currentCoins)
            {
                currentCoins = PlayerPrefs.GetInt("TotalCoins");
            }



            // The buy button is enabled only when the page is affordable, the scroll snap has
            // settled on it and its item is not maxed, so it is off while pages are still moving.
            if (!isMoneyEnough)
            {
                buyButton.interactable = false;
            }
            else
            {
                if (myScrollSnap._settled)
                {
                    // Pages 7 to 10, the coin packs, never appear here, so they stay enabled once
                    // settled.
                    if
                        (
                        (page == 0 && PlayerPrefs.GetInt("MagnetLevel") >= 5) ||
                        (page == 1 && PlayerPrefs.GetInt("RocketLevel") >= 5) ||
                        (page == 2 && PlayerPrefs.GetInt("ShieldLevel") >= 5) ||
                        (page == 6 && PlayerPrefs.GetInt("CoinDoubler") == 1) ||
                        (page == 3 && PlayerPrefs.GetInt("MagnetChance") >= 5) ||
                        (page == 4 && PlayerPrefs.GetInt("RocketChance") >= 5) ||
                        (page == 5 && PlayerPrefs.GetInt("ShieldChance") >= 5)
                        )
                        buyButton.interactable = false;
                    else buyButton.interactable = true;
                }

                else
                    buyButton.interactable = false;

            }

        }
    }

    /// <summary>
    /// pageIndex is a scroll snap page index and uses the same numbering as checkPage.
    /// </summary>
    public void goToPageOnClick(int pageIndex)
    {
        // checkPage picks up the new page on later frames through CurrentPage.
        myScrollSnap.GoToScreen(pageIndex);
    }

    

    /// <summary>
    /// Shows the characters panel, hides the items panel and swaps the tab sprites to match;
    /// switchToItemsSection is the exact mirror.
    /// </summary>
    public void switchToCharSection()
    {
        charSection.SetActive(true);
        itemsSection.SetActive(false);

        charButton.sprite = buttonSpr_active;
        itemsButton.sprite = buttonSpr_inactive;
    }

    public void switchToItemsSection()
    {
        charSection.SetActive(false);
        itemsSection.SetActive(true);

        charButton.sprite = buttonSpr_inactive;
        itemsButton.sprite = buttonSpr_active;
    }








}
