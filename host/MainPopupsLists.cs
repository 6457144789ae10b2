// Stands in for the Unity editor's prefabs of the main scene's list popups (upgrades, shop,
// achievements, gun skins, missions), each with the card prefab its script fills a grid with.
using UnityEngine;
using UnityEngine.UI;

public static partial class MainPopups
{
    /// <summary>
    /// Each builder here depends on Build having set passiveMaterial first, since UpgradePopup and
    /// AchievementPopup copy that static field; called on its own, they would copy null.
    /// </summary>
    static GameObject UpgradePopup()
    {
        GameObject root = Popup("UpgradePopup", typeof(UpgradePopup), "Upgrades");
        UpgradePopup popup = root.GetComponent<UpgradePopup>();
        B.Tmp("UpgradeDesc", root.transform, "Buy upgrades to multiply your income!");
        // Popup fields that are public are assigned directly, while the card's fields go through
        // B.Set. B.Set finds private fields on the type or a base type and throws
        // MissingFieldException when no field has that name, so a renamed field fails when the
        // popups are built instead of staying null.
        popup.progressText = B.Tmp("Progress", root.transform, "0/0");
        // 10 rows of 100 with spacing 10 and top padding 20 make the 1120 the script's comment names.
        Grid(root.transform, "ScrollView", 900, 100, 10);
        Close(root);
        popup.passiveMaterial = passiveMaterial;

        GameObject card = B.Prefab("UpgradeUI", typeof(Image), typeof(UpgradeUI));
        UpgradeUI ui = card.GetComponent<UpgradeUI>();
        B.Set(ui, "icon", B.Img("Icon", card.transform));
        B.Set(ui, "title", B.Tmp("Title", card.transform));
        B.Set(ui, "desc", B.Tmp("Desc", card.transform));
        // The null target leaves the button without any persistent listener, and its label starts
        // as "0".
        B.Set(ui, "upgradeBtn", Btn("BuyButton", card.transform, null, null, "0").gameObject);
        popup.upgradeUI = card;
        return root;
    }

    static GameObject ShopPopup()
    {
        GameObject root = Popup("ShopPopup", typeof(ShopPopup), "Shop");
        B.Tmp("Desc", root.transform, "Boost your career with permanent upgrades!");
        Grid(root.transform, "ScrollView", 900, 150, 10);
        Close(root);

        GameObject card = B.Prefab("ProductUI", typeof(Image), typeof(ShopUI));
        ShopUI ui = card.GetComponent<ShopUI>();
        B.Set(ui, "icon", B.Img("Icon", card.transform));
        B.Set(ui, "title", B.Tmp("Title", card.transform));
        B.Set(ui, "desc", B.Tmp("Desc", card.transform));
        // ShopPopup writes the price into the button's legacy Text.
        Button buy = B.Btn("BuyButton", card.transform);
        B.Text("Text", buy.transform, "Buy");
        B.Set(ui, "upgradeBtn", buy.gameObject);
        root.GetComponent<ShopPopup>().productUI = card;
        return root;
    }

    /// <summary>
    /// Twelve rows: the first column names the row object under Stats/Viewport/Content, and the
    /// second is its label; each row gets a Label and a Value child, the value starting at "0".
    /// </summary>
    static readonly string[,] statRows = {
        { "TotalClicks", "Total Clicks" }, { "MostClicks", "Most Clicks in a Second" }, { "TotalCases", "Collected Cases" },
        { "TotalUpgrades", "Bought Upgrades" }, { "TotalAchievements", "Unlocked Achievements" },
        { "TotalEarnedCash", "Total Earned Cash" }, { "TotalSpentCash", "Total Spent Cash" },
        { "TotalTraining", "Training Tasks" }, { "TotalAim", "Aim Tasks" }, { "TotalCompetitive", "Competitive Tasks" },
        { "TotalStream", "Stream Tasks" }, { "TotalVideos", "Watched Videos" }
    };

    static GameObject AchievementPopup()
    {
        GameObject root = Popup("AchievementPopup", typeof(AchievementPopup), "Achievements");
        AchievementPopup popup = root.GetComponent<AchievementPopup>();
        popup.passiveMaterial = passiveMaterial;
        popup.achievementCompletedSprite = Placeholders.Sprite("achievementCompleted");
        popup.achievementTabSprite = Placeholders.Sprite("tab");
        popup.achievementTabSelectedSprite = Placeholders.Sprite("tabSelected");
        popup.progressText = B.Tmp("Progress", root.transform, "0/0");

        Transform tabs = B.Go("Buttons", root.transform).transform;
        // Each tab passes its own type string as the listener argument, so OnTypeButtonClick
        // receives "Achievements" or "Stats". The Achievements tab starts with the selected
        // sprite, matching the Stats panel, which starts inactive.
        Btn("Achis", tabs, popup, "OnTypeButtonClick", "Achievements", "Achievements").GetComponent<Image>().sprite = popup.achievementTabSelectedSprite;
        Btn("Stats", tabs, popup, "OnTypeButtonClick", "Stats", "Stats").GetComponent<Image>().sprite = popup.achievementTabSprite;

        GridLayoutGroup grid = Grid(root.transform, "Achievements", 900, 150, 10);
        // contentParent receives the grid's GameObject, Achievements/Viewport/Content.
        B.Set(popup, "contentParent", grid.gameObject);
        // Cards past the first five wait here until the whole batch is built.
        B.Set(popup, "tempParent", B.Go("TempParent", root.transform));

        // The Stats panel copies the Grid path layout by hand but has no GridLayoutGroup, and it
        // is created inactive, so it stays hidden until a tab click shows it.
        Transform content = B.Go("Content", B.Go("Viewport", B.Off(B.Go("Stats", root.transform)).transform).transform).transform;
        for (int i = 0; i < statRows.GetLength(0); i++) {
            Transform row = B.Go(statRows[i, 0], content).transform;
            B.Tmp("Label", row, statRows[i, 1]);
            B.Tmp("Value", row, "0");
        }
        Close(root);

        GameObject card = B.Prefab("AchievementUI", typeof(Image), typeof(AchievementUI));
        card.GetComponent<Image>().sprite = Placeholders.Sprite("achievementAvailable");
        AchievementUI ui = card.GetComponent<AchievementUI>();
        B.Set(ui, "icon", B.Img("Icon", card.transform));
        B.Set(ui, "title", B.Tmp("Title", card.transform));
        B.Set(ui, "desc", B.Tmp("Desc", card.transform));
        B.Set(ui, "progressBar", Bar("ProgressBar", card.transform));
        // The claim button has no listener and starts inactive.
        B.Off(Btn("BtnReward", card.transform, null, null, "Claim").gameObject);
        popup.achievementUI = card;
        return root;
    }

    /// <summary>
    /// Each name serves three purposes: the tab object's name, the argument OnTypeButtonClick
    /// receives, and, lowercased, the prefix of two popup fields. For example, "SMG" gives smgBtn
    /// and smgNotif, and "AWP" gives awpBtn and awpNotif.
    /// </summary>
    static readonly string[] gunTypes = { "Pistol", "SMG", "Rifle", "AWP", "Knife" };

    static GameObject GunUnlockPopup()
    {
        GameObject root = Popup("GunUnlockPopup", typeof(GunUnlockPopup), "Skins");
        GunUnlockPopup popup = root.GetComponent<GunUnlockPopup>();
        popup.gunUnlockedUISprite = Placeholders.Sprite("gunUnlocked");
        popup.gunLockedUISprite = Placeholders.Sprite("gunLocked");
        popup.gunSelectedUISprite = Placeholders.Sprite("gunSelected");
        popup.gunTabSprite = Placeholders.Sprite("tab");
        popup.gunTabSelectedSprite = Placeholders.Sprite("tabSelected");

        // One tab per gun type ("Tabs/Pistol" ...), each with its badge for newly unlocked guns.
        Transform tabs = B.Go("Tabs", root.transform).transform;
        foreach (string type in gunTypes) {
            Button tab = Btn(type, tabs, popup, "OnTypeButtonClick", type, type);
            tab.GetComponent<Image>().sprite = popup.gunTabSprite;
            // If GunUnlockPopup lacks a field built from the lowercased name, B.Set throws here,
            // so adding a gun type needs matching fields.
            B.Set(popup, type.ToLower() + "Btn", tab.gameObject);
            GameObject badge = B.Off(B.Img("Notif", tab.transform, Placeholders.Sprite("notif")).gameObject);
            B.Set(popup, type.ToLower() + "Notif", badge);
        }
        // Unlike contentParent in the achievements popup, gunGrid receives the GridLayoutGroup
        // component itself, with 280 by 320 cells spaced 20 apart.
        B.Set(popup, "gunGrid", Grid(root.transform, "ScrollView", 280, 320, 20));
        Close(root);

        // A gun card: the card itself is the button that equips the gun.
        GameObject card = B.Prefab("GunUnlockUI", typeof(Image), typeof(Button));
        B.Tmp("Title", card.transform);
        B.Img("Img", card.transform);
        B.Tmp("Text", B.Img("Multiplier", card.transform, Placeholders.Sprite("multiplierBg")).transform, "x1");
        B.Tmp("Text", B.Img("BtnEquip", card.transform, Placeholders.Sprite("equip")).transform, "Equip");
        // Of the card's children, ActiveStatus and Progress start inactive, while Multiplier and
        // BtnEquip start shown.
        B.Tmp("Text", B.Off(B.Img("ActiveStatus", card.transform, Placeholders.Sprite("equipped")).gameObject).transform, "Equipped");
        GameObject progress = B.Off(Bar("Progress", card.transform));
        // CaseImg sits inside the Progress bar, so it shows only when that bar is active.
        B.Img("CaseImg", progress.transform);
        popup.gunUnlockUI = card;
        return root;
    }

    static GameObject MissionPopup()
    {
        GameObject root = Popup("MissionPopup", typeof(MissionPopup), "Daily Missions");
        MissionPopup popup = root.GetComponent<MissionPopup>();
        popup.missionCompletedSprite = Placeholders.Sprite("missionCompleted");
        B.Tmp("Timer", root.transform);
        Grid(root.transform, "ScrollView", 900, 150, 10);
        Close(root);

        // No script component is added to this card, so none of its children are assigned to
        // fields; they are told apart only by their names: Img, Title, Desc, Progress, BtnReward
        // and Completed.
        GameObject card = B.Prefab("MissionUI", typeof(Image));
        card.GetComponent<Image>().sprite = Placeholders.Sprite("missionAvailable");
        B.Img("Img", card.transform);
        B.Tmp("Title", card.transform);
        B.Tmp("Desc", card.transform);
        // Bar adds a Slider and a TaskProgressBar with Fill and Text children, and this bar,
        // unlike the gun card's, starts active.
        Bar("Progress", card.transform);
        B.Off(Btn("BtnReward", card.transform, null, null, "Claim").gameObject);
        // The Completed tick and its label start inactive, as does BtnReward above it.
        B.Tmp("Text", B.Off(B.Img("Completed", card.transform, Placeholders.Sprite("tick")).gameObject).transform, "Completed");
        popup.missionUI = card;
        return root;
    }
}
