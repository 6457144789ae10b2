/*
 * Runs in-app purchases for seven non-consumable products through Unity IAP and applies their
 * in-game effects. On Awake it reloads the saved list of bought product IDs and applies each one's
 * rewards again. Start initializes the store only while no static controller is held, so the store
 * survives later instances of this object. When the store reports initialization, products with
 * receipts are merged into the saved list and the shop button is enabled. ProcessPurchase
 * validates, records, saves and rewards each purchase, and GetAvailableProducts hides owned items
 * and tiers whose earlier tiers are not owned.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;

public class IAPManager : MonoBehaviour, IStoreListener {

    /// <summary>
    /// Raised with the product ID after a purchase passes validation and its rewards are applied;
    /// it is not raised for IDs loaded from save data or merged from receipts.
    /// </summary>
    public static event IAPEvent OnPurchaseSuccessful;

    [SerializeField]
    public GameObject shopButton;

    /// <summary>
    /// Static, so a store initialized by one instance stays usable after the object is recreated;
    /// both stay null until OnInitialized runs.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// These IDs are registered with the store and matched exactly in reward, validation and tier
    /// logic, so renaming one also changes which saved purchase entries still match.
    /// </summary>
    public static string kProductIDUpgradeBonusThree = "bonusupgradethree";
    public static string kProductIDUpgradeBonusFour = "bonusupgradefour";
    public static string kProductIDUpgradeBonusFive = "bonusupgradefive";
    public static string kProductIDUpgradeCash = "bonusupgradecash";
    public static string kProductIDDoubleSkill = "doubleskill";
    public static string kProductIDTripleSkill = "tripleskill";
    public static string kProductIDPentaSkill = "pentaskill";

    /// <summary>
    /// Bought product IDs in the order they were recorded; the list is saved through
    /// CounterSerializer after each addition.
    /// </summary>
    private List<string> purchases = new List<string>();

    private void Awake() {
        // A null result means nothing was saved yet; otherwise every stored ID has its rewards
        // applied again on each load.
        purchases = CounterSerializer.LoadPremiumData();
        if (purchases != null) {
            foreach (string product in purchases) {
                AddPurchaseRewards(product);
            }
        } else {
            purchases = new List<string>();
        }


    }

    private void Start() {
        // With no static controller the store is initialized and OnInitialized enables the button
        // later; otherwise an earlier instance already initialized it, so the button is enabled
        // right away.
        if (m_StoreController == null) {
            InitializePurchasing();

        } else {
            if (IsInitialized()) {
                EnableShopButton();
            }
        }
    }

    private void Update() {
    }

    public void InitializePurchasing() {
        if (IsInitialized()) {
            return;
        }

        // All seven IDs are registered as non-consumable; initialization finishes asynchronously
        // through OnInitialized or OnInitializeFailed on this listener.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        

        builder.AddProduct(kProductIDUpgradeBonusThree, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUpgradeBonusFour, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUpgradeBonusFive, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUpgradeCash, ProductType.NonConsumable);
        builder.AddProduct(kProductIDDoubleSkill, ProductType.NonConsumable);
        builder.AddProduct(kProductIDTripleSkill, ProductType.NonConsumable);
        builder.AddProduct(kProductIDPentaSkill, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized() {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyProduct(string productId) {
        BuyProductID(productId);
    }

    /// <summary>
    /// Does nothing when the store is not initialized, the ID is unknown or the product is not
    /// purchasable; the outcome arrives later through ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    private void BuyProductID(string productId) {
        if (IsInitialized()) {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase) {
                m_StoreController.InitiatePurchase(product);
            }
        }
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        // Products that already carry a receipt are merged into the saved list before the shop
        // button becomes usable.
        SetPurchasedProducts();
        EnableShopButton();
    }

    private void EnableShopButton() {
        // Clearing the material and re-enabling the Button makes the shop usable; shopButton must
        // carry both an Image and a Button.
        shopButton.GetComponent<Image>().material = null;
        shopButton.GetComponent<Button>().enabled = true;
    }

    public void OnInitializeFailed(InitializationFailureReason error) {

    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {

        bool validPurchase = true; // Presume valid for platforms with no R.V.

        // Receipts are checked locally against the store keys; a receipt that cannot be parsed or
        // validated throws IAPSecurityException.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
            AppleTangle.Data(), Application.identifier);
        try {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            IPurchaseReceipt[] result = validator.Validate(args.purchasedProduct.receipt);
            // A single receipt whose product ID is not one of the seven marks the whole purchase
            // invalid.
            foreach (IPurchaseReceipt productReceipt in result) {
                if (productReceipt.productID != kProductIDUpgradeBonusThree
                    && productReceipt.productID != kProductIDUpgradeBonusFour
                    && productReceipt.productID != kProductIDUpgradeBonusFive
                    && productReceipt.productID != kProductIDDoubleSkill
                    && productReceipt.productID != kProductIDTripleSkill
                    && productReceipt.productID != kProductIDPentaSkill
                    && productReceipt.productID != kProductIDUpgradeCash
                   ) {
                    validPurchase = false;
                }
            }
        } catch (IAPSecurityException) {
            validPurchase = false;
        }


        // Only valid purchases are recorded, saved, rewarded and announced.
        if (validPurchase) {
            purchases.Add(args.purchasedProduct.definition.id);
            CounterSerializer.SavePremiumData(purchases);

            AddPurchaseRewards(args.purchasedProduct.definition.id);

            if (OnPurchaseSuccessful != null) {
                OnPurchaseSuccessful(args.purchasedProduct.definition.id);
            }
        }

        // Complete is returned for valid and invalid purchases alike, so the store treats the
        // transaction as finished in both cases.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Maps an ID to its effect by exact ordinal match, and unknown IDs do nothing. Each skill
    /// product applies one factor, 2, 3 or 5, to task skill, skill per tap, skill per second and
    /// cash per second.
    /// </summary>
    private void AddPurchaseRewards(string productId) {
        if (String.Equals(productId, kProductIDUpgradeBonusThree, StringComparison.Ordinal)) {
            AppodealManager.instance.AddFirstUpgrade();
        } else if (String.Equals(productId, kProductIDUpgradeBonusFour, StringComparison.Ordinal)) {
            AppodealManager.instance.AddSecondUpgrade();
        } else if (String.Equals(productId, kProductIDUpgradeBonusFive, StringComparison.Ordinal)) {
            AppodealManager.instance.AddThirdUpgrade();
        } else if (String.Equals(productId, kProductIDUpgradeCash, StringComparison.Ordinal)) {
            AppodealManager.instance.EnableCashBonus();
        } else if (String.Equals(productId, kProductIDDoubleSkill, StringComparison.Ordinal)) {
            ManagerHelper.TaskManager.AddTaskSkillMultiplier(2.0);
            ManagerHelper.ScoreManager.AddSkillPerTapMultiplier(2.0);
            ManagerHelper.ScoreManager.AddSkillPerSecondMultiplier(2.0);
            ManagerHelper.ScoreManager.AddCashPerSecondMultiplier(2.0);
        } else if (String.Equals(productId, kProductIDTripleSkill, StringComparison.Ordinal)) {
            ManagerHelper.TaskManager.AddTaskSkillMultiplier(3.0);
            ManagerHelper.ScoreManager.AddSkillPerTapMultiplier(3.0);
            ManagerHelper.ScoreManager.AddSkillPerSecondMultiplier(3.0);
            ManagerHelper.ScoreManager.AddCashPerSecondMultiplier(3.0);
        } else if (String.Equals(productId, kProductIDPentaSkill, StringComparison.Ordinal)) {
            ManagerHelper.TaskManager.AddTaskSkillMultiplier(5.0);
            ManagerHelper.ScoreManager.AddSkillPerTapMultiplier(5.0);
            ManagerHelper.ScoreManager.AddSkillPerSecondMultiplier(5.0);
            ManagerHelper.ScoreManager.AddCashPerSecondMultiplier(5.0);
        }
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
    }

    /// <summary>
    /// Needs an initialized controller. The list is saved after each newly found ID, and no rewards
    /// are applied here.
    /// </summary>
    private void SetPurchasedProducts() {
        foreach (var product in m_StoreController.products.all) {
            if (product.hasReceipt && !purchases.Contains(product.definition.id)) {
                purchases.Add(product.definition.id);
                CounterSerializer.SavePremiumData(purchases);
            }
        }
    }

    /// <summary>
    /// Needs an initialized store. Owned IDs are skipped, and a higher tier appears only once every
    /// lower tier in its chain is owned. For example, with purchases holding only
    /// bonusupgradethree, bonusupgradefour, the cash upgrade and doubleskill are offered, while
    /// bonusupgradefive, tripleskill and pentaskill stay hidden.
    /// </summary>
    public List<Product> GetAvailableProducts() {

        List<Product> products = new List<Product>();

        foreach(var product in m_StoreController.products.all) {
            string productId = product.definition.id;
            if (!purchases.Contains(productId)) {
                if (productId == kProductIDUpgradeBonusFour) {
                    if(purchases.Contains(kProductIDUpgradeBonusThree)) {
                        products.Add(product);
                    }
                } else if (productId == kProductIDUpgradeBonusFive) {
                    if (purchases.Contains(kProductIDUpgradeBonusThree) && purchases.Contains(kProductIDUpgradeBonusFour)) {
                        products.Add(product);
                    }
                } else if (productId == kProductIDTripleSkill) {
                    if (purchases.Contains(kProductIDDoubleSkill)) {
                        products.Add(product);
                    }
                } else if (productId == kProductIDPentaSkill) {
                    if (purchases.Contains(kProductIDDoubleSkill) && purchases.Contains(kProductIDTripleSkill)) {
                        products.Add(product);
                    }
                } else {
                    products.Add(product);
                }
            }
        }

        return products;
    }

    /// <summary>
    /// Counts the recorded purchase entries, including those merged from receipts.
    /// </summary>
    public int GetPurchasedCount() {
        return purchases.Count;
    }

    /// <summary>
    /// Signature for OnPurchaseSuccessful, which receives the purchased product ID.
    /// </summary>
    public delegate void IAPEvent(string productId);
}
