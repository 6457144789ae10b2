using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Lists each in-app product still on sale as a panel in the grid, and rebuilds the whole list
/// after every successful purchase.
/// </summary>
public class ShopPopup : MonoBehaviour
{
    UIManager uiManager;

    public GameObject productUI;
    Dictionary<string, GameObject> panelDict = new Dictionary<string, GameObject>();


    /// <summary>
    /// The purchase event is static, so OnDestroy must remove this handler or the event keeps
    /// calling a destroyed popup.
    /// </summary>
    void Start()
    {
        // get the ui manager
        uiManager = ManagerHelper.UIManager;

        // set the shop UI.
        SetShopUI();

        // Listen for succesfull purchases.
        IAPManager.OnPurchaseSuccessful += OnSuccessfulPurchase;

    }
    private void SetShopUI()
    {
        // Get available products
        var products = ManagerHelper.IAPManager.GetAvailableProducts();

        // Show if All items bought
        if(products.Count == 0)
        {
            // Only the text changes here; the grid below is still cleared, which leaves it empty.
            transform.Find("Desc").GetComponent<TMPro.TextMeshProUGUI>().text = "You have bought every item in the shop! Thank you for supporting our game :)";
        }


        // Get the grid layout group
        GridLayoutGroup layoutGroup = gameObject.GetComponentInChildren<GridLayoutGroup>();
        // Remove every child
        foreach (Transform child in layoutGroup.transform)
        {
            // Destroy takes effect at the end of the frame, so the old panels are still children
            // while the new ones are added.
            Destroy(child.gameObject);
        }

        // Reset the dicionary.
        panelDict = new Dictionary<string, GameObject>();

        // Add child for each product.
        foreach (var product in products)
        {
            // Each buy button passes its own product's id. panelDict.Add throws if two products
            // share an id.
            var newPanel = Instantiate(productUI, transform.position, transform.rotation);
            // Passing false keeps the prefab's local layout, so the grid places the panel instead
            // of the popup's world position deciding it.
            newPanel.transform.SetParent(layoutGroup.transform, false);

            var shopUiFetcher = newPanel.GetComponent<ShopUI>();

            // Set the title
            shopUiFetcher.SetTitle(Utility.GetSubstringOfShopTitle(product.metadata.localizedTitle));

            // Set the descriipion
            shopUiFetcher.SetDescription(product.metadata.localizedDescription);

            // Set the image
            shopUiFetcher.SetIcon(uiManager.GetUpgradeSprite(GetShopItemImage(product.definition.id)));

            // add Text of Buy button
            shopUiFetcher.UpgradeBtn.GetComponentInChildren<Text>().text = product.metadata.localizedPriceString;

            // Add Callback on buy button
            shopUiFetcher.UpgradeBtn.GetComponentInChildren<Button>().onClick.AddListener(() => onBuyClick(product.definition.id));


            // add to dictionary
            panelDict.Add(product.definition.id, newPanel);



        }
    }


    /// <summary>
    /// Maps a product id to a sprite name for uiManager.GetUpgradeSprite. The three skill products
    /// share "star".
    /// </summary>
    string GetShopItemImage(string productId)
    {
        if (productId == IAPManager.kProductIDUpgradeBonusThree)
        {
            return "bronzeTV";
        }
        else if (productId == IAPManager.kProductIDUpgradeBonusFour)
        {
            return "silverTV";
        }
        else if (productId == IAPManager.kProductIDUpgradeBonusFive)
        {
            return "goldTV";
        }
        else if (productId == IAPManager.kProductIDDoubleSkill)
        {
            return "star";
        }
        else if (productId == IAPManager.kProductIDTripleSkill)
        {
            return "star";
        }
        else if (productId == IAPManager.kProductIDPentaSkill)
        {
            return "star";
        }

        else if (productId == IAPManager.kProductIDUpgradeCash)
        {
            return "cash";
        }

        // Any id not listed above gets this value.
        return string.Empty;
    }

    /// <summary>
    /// Buy button click handler
    /// </summary>
    /// <param name="productId"></param>
    private void onBuyClick(string productId)
    {

        // play buy button sound
        SoundManager.instance.PlayUpgradeBuySound();

        // buy product
        ManagerHelper.IAPManager.BuyProduct(productId);
    }


    /// <summary>
    /// Callback for succesful purchase.
    /// </summary>
    /// <param name="productId"></param>
    public void OnSuccessfulPurchase(string productId)
    {
            // refresh the shop.
            SetShopUI();
    }



    /// <summary>
    /// Unregister callback.
    /// </summary>
    void OnDestroy()
    {
        // Mute OnSuccessfulPurchase callback
        IAPManager.OnPurchaseSuccessful -= OnSuccessfulPurchase;

    }
}
