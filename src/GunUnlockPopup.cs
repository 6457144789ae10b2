/*
 * Builds a tabbed gun picker for one weapon type at a time. Start sizes the grid, shows the
 * per-type notification badges and opens the Pistol tab. UpdateGunUI clears the grid and creates
 * one panel per gun through SetGunUI, which records each panel in panelDict by gun Id.
 * SetSelectedGunUI then looks the selected guns up in panelDict to restyle them. A click on an
 * unlocked panel goes through OnUIClick, which updates the selection, tells tapManager and
 * restyles the old and new panels.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Collections.Generic;

public class GunUnlockPopup : MonoBehaviour
{
    public GameObject gunUnlockUI;

    public Sprite gunUnlockedUISprite;
    public Sprite gunLockedUISprite;
    public Sprite gunSelectedUISprite;

    public Sprite gunTabSprite;
    public Sprite gunTabSelectedSprite;

    /// <summary>
    /// Raised by SetSelectedGunUI, so subscribers hear of every tab switch as well as every equip
    /// click.
    /// </summary>
    public delegate void GunSelectEvent(Gun gun);
    public static event GunSelectEvent OnGunChangeEvent;

    private TapManager tapManager;
    private StatsManager statsManager;
    private CaseManager caseManager;

    [SerializeField]
    private GameObject pistolBtn;
    [SerializeField]
    private GameObject smgBtn;
    [SerializeField]
    private GameObject rifleBtn;
    [SerializeField]
    private GameObject awpBtn;
    [SerializeField]
    private GameObject knifeBtn;


    [SerializeField]
    private GameObject pistolNotif;
    [SerializeField]
    private GameObject smgNotif;
    [SerializeField]
    private GameObject rifleNotif;
    [SerializeField]
    private GameObject awpNotif;
    [SerializeField]
    private GameObject knifeNotif;

    [SerializeField]
    private GridLayoutGroup gunGrid;

    /// <summary>
    /// Current selection per type name, taken from tapManager in Start; UpdateGunUI and OnUIClick
    /// expect an entry for every type they are given.
    /// </summary>
    private Dictionary<string, Gun> selectedGuns = new Dictionary<string, Gun>();

    /// <summary>
    /// Maps gun Id to its panel for the open tab only; it is replaced on each tab switch so stale
    /// ids cannot reach destroyed panels.
    /// </summary>
    private Dictionary<int, GameObject> panelDict = new Dictionary<int, GameObject>();

    /// <summary>
    /// Empty until the first tab is opened, which is how UpdateGunUI knows there is no earlier tab
    /// sprite to reset.
    /// </summary>
    private string activeTabName = string.Empty;

    void Start()
    {
        tapManager = ManagerHelper.TapManager;
        statsManager = ManagerHelper.StatsManager;
        caseManager = ManagerHelper.CaseManager;
        selectedGuns = tapManager.SelectedGuns;
        // Grid height is fixed for five rows, e.g. cell height 200, spacing 10 and top padding 20
        // give 5*200 + 5*10 + 20 = 1070.
        int numOfRows = 5;
        (gunGrid.transform as RectTransform).sizeDelta = new Vector2(0, gunGrid.cellSize.y * numOfRows + gunGrid.spacing.y * numOfRows + gunGrid.padding.top);

        pistolNotif.SetActive(tapManager.HasGunTypeNotification("Pistol"));
        smgNotif.SetActive(tapManager.HasGunTypeNotification("SMG"));
        rifleNotif.SetActive(tapManager.HasGunTypeNotification("Rifle"));
        awpNotif.SetActive(tapManager.HasGunTypeNotification("AWP"));
        knifeNotif.SetActive(tapManager.HasGunTypeNotification("Knife"));

        UpdateGunUI("Pistol");
    }

    void UpdateGunUI(string type)
    {
        // Reopening the visible tab is a no-op, so its panels are not rebuilt and the change event
        // is not raised again.
        if (activeTabName == type) return;

        panelDict = new Dictionary<int, GameObject>();
        foreach (Transform child in gunGrid.transform)
        {
            // Destroy takes effect after the current frame, so the new panels are added alongside
            // the old ones until then.
            Destroy(child.gameObject);
        }

        if (activeTabName != string.Empty)
        {            
            GameObject oldTabObject = GetGunTypeTabObject(activeTabName);
            oldTabObject.GetComponent<Image>().sprite = gunTabSprite;
        }        

        GameObject newTabObject = GetGunTypeTabObject(type);
        newTabObject.GetComponent<Image>().sprite = gunTabSelectedSprite;
        

        activeTabName = type;

        List<Gun> gunCategory = tapManager.GetGunCategory(type);

        foreach (Gun gun in gunCategory)
        {
            SetGunUI(gunGrid, gun);
        }

        tapManager.OpenedGunTypeTab(type);
        GetGunTypeNotificationObject(type).SetActive(false);
        // Assumes the selected gun for this type is in the category just built, otherwise the
        // panelDict lookup fails.
        SetSelectedGunUI(selectedGuns[type]);
    }

    void SetGunUI(GridLayoutGroup parentGrid, Gun gun)
    {
        bool isUnlocked = false;
       
        GameObject newUI = Instantiate(gunUnlockUI, parentGrid.transform, false);
        newUI.transform.Find("Title").GetComponent<TextMeshProUGUI>().text = gun.Title;
        newUI.transform.Find("Multiplier/Text").GetComponent<TextMeshProUGUI>().text = "x" + gun.Multiplier;
        newUI.transform.Find("Img").GetComponent<Image>().sprite = gun.PreviewImage;

        GameObject equipBtn = newUI.transform.Find("BtnEquip").gameObject;
        GameObject progress = newUI.transform.Find("Progress").gameObject;

        var lockInfo = gun.LockInfo;


        // A missing lock or a CaseId of 0 means the gun needs no case progress.
        if (lockInfo == null || lockInfo.CaseId == 0)
        {
            isUnlocked = true;
            progress.SetActive(false);
        }
        else 
        {
            var caseProgress = statsManager.GetCaseProgress(lockInfo.CaseId);
            var progressLimit = lockInfo.Limit;
            // Unlocked once progress reaches the limit, e.g. 5 of 5 opens it while 4 of 5 keeps it
            // locked.
            isUnlocked = (caseProgress >= progressLimit);
        }        

        if (isUnlocked)
        {            
            newUI.GetComponent<Button>().enabled = true;
            // Only unlocked panels get a click handler; locked ones also have their Button
            // disabled.
            newUI.GetComponent<Button>().onClick.AddListener(() => { OnUIClick(gun); });
            newUI.GetComponent<Image>().sprite = gunUnlockedUISprite;
            progress.SetActive(false);
            equipBtn.SetActive(true);
        }
        else
        {
            newUI.GetComponent<Button>().enabled = false;
            newUI.GetComponent<Image>().sprite = gunLockedUISprite;
            equipBtn.SetActive(false);

            progress.SetActive(true);

            var curValue = statsManager.GetCaseProgress(lockInfo.CaseId);
            var capacity = lockInfo.Limit;
            // Clamped for display, e.g. progress 3 with limit 5 shows "3 / 5" and a bar at 0.6.
            var value = Math.Min(curValue, capacity);

            progress.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = value + " / " + capacity;
            progress.GetComponent<TaskProgressBar>().SetCapacity(capacity);
            progress.GetComponent<TaskProgressBar>().SetValue(value);
            progress.transform.Find("CaseImg").GetComponent<Image>().sprite = caseManager.GetCaseById(lockInfo.CaseId).image;
        }

        // Add throws if two guns in one category share an Id.
        panelDict.Add(gun.Id, newUI);
    }

    private void SetSelectedGunUI(Gun gun, Gun oldSelected = null)
    {
        var newSelectedUI = panelDict[gun.Id];
        newSelectedUI.GetComponent<Image>().sprite = gunSelectedUISprite;
        // Disabling the button stops the equipped gun from being selected again; the old panel's
        // button is re-enabled below.
        newSelectedUI.GetComponent<Button>().enabled = false;
        
        newSelectedUI.transform.Find("ActiveStatus").gameObject.SetActive(true);
        newSelectedUI.transform.Find("BtnEquip").gameObject.SetActive(false);
        
        if (OnGunChangeEvent != null)
        {
            OnGunChangeEvent(gun);
        }

        if (oldSelected != null)
        {
            var oldSelectedUI = panelDict[oldSelected.Id];
            oldSelectedUI.GetComponent<Image>().sprite = gunUnlockedUISprite;
            oldSelectedUI.GetComponent<Button>().enabled = true;
            oldSelectedUI.transform.Find("ActiveStatus").gameObject.SetActive(false);
            oldSelectedUI.transform.Find("BtnEquip").gameObject.SetActive(true);
        }        
    }

    private GameObject GetGunTypeTabObject(string type)
    {
        switch (type)
        {
            case "Pistol": return pistolBtn;
            case "SMG": return smgBtn;
            case "Rifle": return rifleBtn;
            case "AWP": return awpBtn;
            case "Knife": return knifeBtn;
        }

        return null;
    }

    private GameObject GetGunTypeNotificationObject(string type)
    {
        switch (type)
        {
            case "Pistol": return pistolNotif;
            case "SMG": return smgNotif;
            case "Rifle": return rifleNotif;
            case "AWP": return awpNotif;
            case "Knife": return knifeNotif;
        }

        return null;
    }

    public void OnTypeButtonClick(string type)
    {       
        UpdateGunUI(type);        
    }

    public void OnUIClick(Gun gun)
    {
        // Clicking the gun that is already equipped changes nothing.
        if (selectedGuns[gun.Type] == gun) return;

        var oldSelected = selectedGuns[gun.Type];
        selectedGuns[gun.Type] = gun;
        // The local dictionary is updated before tapManager is told, so SetSelectedGunUI and later
        // clicks see the new gun.
        tapManager.ChangeSelectedGun(gun.Type, gun, true);        
        SetSelectedGunUI(gun, oldSelected);
    }
}
