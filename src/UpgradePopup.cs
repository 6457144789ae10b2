using System;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows at most the next ten available upgrades. Each frame it greys out and disables the ones the
/// player's cash cannot cover.
/// </summary>
public class UpgradePopup : MonoBehaviour
{
    public GameObject upgradeUI;

    public Material passiveMaterial;

    public TextMeshProUGUI progressText;


    UpgradeManager upgradeManager;

    /// <summary>
    /// Start replaces this with the manager's real total before the progress text is built.
    /// </summary>
    int totalUpgradeCount = 100;

    Dictionary<Upgrade, GameObject> panelDict = new Dictionary<Upgrade, GameObject>();

    void Start()
    {
        // Get the upgrade manager
        upgradeManager = ManagerHelper.UpgradeManager;

        // Get total upgrade count
        totalUpgradeCount = upgradeManager.GetTotalUpgradeCount();

        // Update the upgrade list
        UpdateUpgradeUI();
    }



    private void Update()
    {
        // sürekli upgrade yapabilecek bi durum olcak mı diye kontrol ediliyo
        // etmesse senin arabirimde satın al butonu uyuyor olucak
        // eder etmiyosa aktif oluyor
        CheckAvailableUpgrades();
    }

    # region UI functions

    /// <summary>
    /// Updates the upgrade list UI
    /// </summary>
    private void UpdateUpgradeUI()
    {
        // Step 1: Get the next 10 available upgrading
        var availableUpgrades = upgradeManager.AvailableUpgrades;
        // if no upgrade available, show the completing text instead of pregradages
        if (availableUpgrades.Count == 0)
        {
            // Only the text changes; the grid is still cleared and sized down to its top padding.
            transform.Find("UpgradeDesc").GetComponent<TextMeshProUGUI>().text = "Congratulations! You have bought every upgrade in the game!";
        }


        // show only 10 upgrades
        var topUpgrades = Mathf.Min(availableUpgrades.Count, 10);
        // The count is capped by Count, so GetRange never overruns, and no upgrades gives an empty
        // list. The height set below is rows × (cell + spacing) + top padding: 10 rows of 100 with
        // spacing 10 and padding 20 give 1120.
        var upgradesfiltered = availableUpgrades.GetRange(0, topUpgrades);


        // Step 2: Resize the panel
        GridLayoutGroup layoutGroup = gameObject.GetComponentInChildren<GridLayoutGroup>();
        (layoutGroup.transform as RectTransform).sizeDelta = new Vector2(0, layoutGroup.cellSize.y * upgradesfiltered.Count + layoutGroup.spacing.y * (upgradesfiltered.Count) + layoutGroup.padding.top);


        // Step 3: Clear the every child
        foreach (Transform child in layoutGroup.transform)
        {
            Destroy(child.gameObject);
        }

        // reset the dictionary
        panelDict = new Dictionary<Upgrade, GameObject>();

        // Step 4: Add the upgrades
        foreach (var upgrade in upgradesfiltered)
        {
            // SetParent(false) lets the grid lay the panel out. panelDict is keyed by the Upgrade
            // object, so each upgrade needs its own instance.
            var newPanel = Instantiate(upgradeUI, transform.position, transform.rotation);
            newPanel.transform.SetParent(layoutGroup.transform, false);

            var upgradeUiFetcher = newPanel.GetComponent<UpgradeUI>();

            // Set the title
            upgradeUiFetcher.SetTitle(upgrade.Title);

            // Set the desc
            upgradeUiFetcher.SetDescription(getUpgradeDescription(upgrade));

            // Set the image
            upgradeUiFetcher.SetIcon(upgrade.Image);

            // add Text of Buy button
            upgradeUiFetcher.UpgradeBtn.GetComponentInChildren<TextMeshProUGUI>().text = Utility.ShortenNumber(upgrade.Cost);

            // Add Callback on buy button
            upgradeUiFetcher.UpgradeBtn.GetComponentInChildren<Button>().onClick.AddListener(() => onBuyClick(upgrade));


            // add to dictionary
            panelDict.Add(upgrade, newPanel);



        }
        // update the progress text
        var upgradeCount = totalUpgradeCount - availableUpgrades.Count;
        // For example, a total of 100 with 37 still available shows "63/100".
        progressText.text = new StringBuilder().Append(upgradeCount).Append("/").Append(totalUpgradeCount).ToString();

    }

    /// <summary>
    /// Returns the description text for the upgrade's type.
    /// </summary>
    /// <param name="upgrade"></param>
    /// <returns></returns>
    private string getUpgradeDescription(Upgrade upgrade)
    {
        // Value uses its default ToString, so 2 reads "x2 …". Types not listed fall to the generic
        // text.
        if (upgrade.Type == UpgradeEnum.SKILL_PER_SECOND_MULTIPLIER)
        {
            return "x" + upgrade.Value.ToString() + " Skill Points per second";
        }
        else if (upgrade.Type == UpgradeEnum.SKILL_PER_TAP_MULTIPLIER)
        {
            return "x" + upgrade.Value.ToString() + " Skill Points per tap";
        }
        else if (upgrade.Type == UpgradeEnum.CASH_PER_SECOND_MULTIPLIER)
        {
            return "x" + upgrade.Value.ToString() + " Cash per second";
        }
        else if (upgrade.Type == UpgradeEnum.BOTH_PER_TASK_MULTIPLIER)
        {
            return "x" + upgrade.Value.ToString() + " Skill Points per Training task";
        }
        else
        {
            return "Description Unavailable";
        }

    }

    /// <summary>
    /// Arabirim üzerinde canlı gösterir hangi upgradeler yapılabilir vb
    /// </summary>
    private void CheckAvailableUpgrades()
    {

        // Cash is read once per frame, and every panel is compared against that same total.
        var totalCash = ManagerHelper.ScoreManager.GetTotalCash();

        foreach (var item in panelDict)
        {
            //  get the upgrade's cost to check
            double cost = item.Key.Cost;

            GameObject obj = item.Value;

            // check if it is buyable
            if (totalCash >= cost)
            {
                foreach (var image in obj.GetComponentsInChildren<Image>())
                {

                    // A null material returns the image to Unity's default UI material.
                    image.material = null;
                }
                // Disabling the Button component stops clicks without changing its look; the grey
                // comes from the material.
                obj.GetComponentInChildren<Button>().enabled = true;
            }
            else
            {
                // make images passive
                foreach (var image in obj.GetComponentsInChildren<Image>())
                {
                    image.material = passiveMaterial;
                }
                obj.GetComponentInChildren<Button>().enabled = false;
            }

        }

    }
    # endregion

    /// <summary>
    /// Buy button click handler
    /// </summary>
    /// <param name="upgrade"></param>
    private void onBuyClick(Upgrade upgrade)
    {
        // buy the upgrade
        int upgradeId = upgrade.Id;
        // buyUpgrade reports whether the purchase went through. The list is rebuilt and the sound
        // played only when it did.
        bool isBought = upgradeManager.buyUpgrade(upgradeId);

        // Update the UI Only it is succesfully bought
        if (isBought)
        {
            // update the ui
            UpdateUpgradeUI();

            // play buy button sound
            SoundManager.instance.PlayUpgradeBuySound();

        }
    }






}
