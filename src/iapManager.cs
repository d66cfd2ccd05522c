using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The in-app store. Prices come from the store once it has initialised; until then they are
/// empty and shopScrollManager keeps redrawing. A completed purchase is saved in PlayerPrefs.
/// </summary>
public class iapManager : MonoBehaviour, IStoreListener {

    IStoreController storeController;

    [SerializeField] scoreManager scoreMng;

    // One price for every character.
    public string charPriceStr = string.Empty;
    public string doublerPriceStr = string.Empty;
    public string tier1PriceStr = string.Empty;
    public string tier2PriceStr = string.Empty;
    public string tier3PriceStr = string.Empty;
    public string tier4PriceStr = string.Empty;

    const string charAstro = "char_astro";
    const string charCat = "char_cat";
    const string charNinja = "char_ninja";
    const string charBeard = "char_beard";
    const string charDog = "char_dog";
    const string charZombie = "char_zombie";
    const string coinDoubler = "coin_doubler";
    const string coinsTier1 = "coins_tier1";
    const string coinsTier2 = "coins_tier2";
    const string coinsTier3 = "coins_tier3";
    const string coinsTier4 = "coins_tier4";

    void Start() {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(charAstro, ProductType.NonConsumable);
        builder.AddProduct(charCat, ProductType.NonConsumable);
        builder.AddProduct(charNinja, ProductType.NonConsumable);
        builder.AddProduct(charBeard, ProductType.NonConsumable);
        builder.AddProduct(charDog, ProductType.NonConsumable);
        builder.AddProduct(charZombie, ProductType.NonConsumable);
        builder.AddProduct(coinDoubler, ProductType.NonConsumable);
        builder.AddProduct(coinsTier1, ProductType.Consumable);
        builder.AddProduct(coinsTier2, ProductType.Consumable);
        builder.AddProduct(coinsTier3, ProductType.Consumable);
        builder.AddProduct(coinsTier4, ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        storeController = controller;

        charPriceStr = priceOf(charAstro);
        doublerPriceStr = priceOf(coinDoubler);
        tier1PriceStr = priceOf(coinsTier1);
        tier2PriceStr = priceOf(coinsTier2);
        tier3PriceStr = priceOf(coinsTier3);
        tier4PriceStr = priceOf(coinsTier4);
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("Store initialisation failed: " + error);
    }

    string priceOf(string productId) {
        return storeController.products.WithID(productId).metadata.localizedPriceString;
    }

    public void BuyCharAstro() { buyProduct(charAstro); }
    public void BuyCharCat() { buyProduct(charCat); }
    public void BuyCharNinja() { buyProduct(charNinja); }
    public void BuyCharBeard() { buyProduct(charBeard); }
    public void BuyCharDog() { buyProduct(charDog); }
    public void BuyCharZombie() { buyProduct(charZombie); }
    public void BuyCoinDoubler() { buyProduct(coinDoubler); }
    public void BuyCoinsTier1() { buyProduct(coinsTier1); }
    public void BuyCoinsTier2() { buyProduct(coinsTier2); }
    public void BuyCoinsTier3() { buyProduct(coinsTier3); }
    public void BuyCoinsTier4() { buyProduct(coinsTier4); }

    void buyProduct(string productId) {
        // Nothing can be bought before the store has initialised.
        if (storeController != null) {
            storeController.InitiatePurchase(productId);
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        switch (args.purchasedProduct.definition.id) {
            case charAstro: PlayerPrefs.SetInt("CharAstro", 1); break;
            case charCat: PlayerPrefs.SetInt("CharCat", 1); break;
            case charNinja: PlayerPrefs.SetInt("CharNinja", 1); break;
            case charBeard: PlayerPrefs.SetInt("CharBeard", 1); break;
            case charDog: PlayerPrefs.SetInt("CharDog", 1); break;
            case charZombie: PlayerPrefs.SetInt("CharZombie", 1); break;

            case coinDoubler:
                PlayerPrefs.SetInt("CoinDoubler", 1);
                // The run under way counts coins twice from now on.
                scoreMng.GetCoinDoubler();
                break;

            case coinsTier1: addCoins(1000); break;
            case coinsTier2: addCoins(10000); break;
            case coinsTier3: addCoins(40000); break;
            case coinsTier4: addCoins(100000); break;
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        Debug.Log("Purchase of " + product.definition.id + " failed: " + failureReason);
    }

    void addCoins(int amount) {
        PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + amount);
    }
}
