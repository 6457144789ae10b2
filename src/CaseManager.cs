/*
 * Spawns clickable case pickups at random positions and times once RankManager reports a rank
 * above 1, and pays out cash when one is clicked. Update calls GenerateCase whenever its timer
 * runs out. A click goes through OnCaseClick, which either pays at once through GiveCaseRewards or
 * opens a bonus popup that carries the reward amount; GiveDoubleCaseRewards pays twice that
 * amount. Each payout adds cash to ScoreManager, sends a cash label flying toward the total
 * display, and raises OnCollect with the case id and a count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CaseManager : MonoBehaviour
{
    public delegate void CaseEvent(int id, int count);
    public static event CaseEvent OnCollect;

    private bool dropEnabled;

    public GameObject randomCasePrefab;

    public GameObject area;
    public GameObject cashUI;
    public GameObject caseBonusPopup;
    public Transform mainUI;

    public List<Case> cases;

    private RankManager rankManager;
    private TapManager tapManager;

    /// <summary>
    /// The first case appears 10 seconds after drops are enabled.
    /// </summary>
    private float generateTimer = 10.0f;
    private float generateTimerMultiplier = 30.0f;

    /// <summary>
    /// Random.value never exceeds 1, so at this starting value the first eligible click always
    /// offers the popup.
    /// </summary>
    private float caseBonusChance = 1.0f;

    // Use this for initialization
    void Start()
    {
        rankManager = ManagerHelper.RankManager;
        tapManager = ManagerHelper.TapManager;
    }

    // Update is called once per frame
    void Update()
    {
        if (dropEnabled)
        {
            this.generateTimer -= Time.deltaTime;
            if (this.generateTimer < 0)
            {
                GenerateCase();
                // Random.value lies in [0, 1], so the next drop comes 30 to 60 seconds later.
                this.generateTimer = generateTimerMultiplier * (1 + Random.value);
            }
        }
        else if (rankManager.GetCurrentRank() > 1)
        {
            dropEnabled = true;
        }
    }
    
    void GenerateCase()
    {
        // Picks a case at random. The integer Random.Range excludes its upper bound, so any index
        // is valid, but an empty list makes the lookup throw.
        var inst = Instantiate(randomCasePrefab);

        //pick case
        Case c = cases[Random.Range(0, cases.Count)];

        inst.GetComponent<Image>().sprite = c.image;
        inst.GetComponent<RandomCase>().SetId(c.Id);

        // random place on area vector2-Width and Height
        float areaWInside = area.transform.GetComponent<RectTransform>().sizeDelta.x;
        float areaHInside = area.transform.GetComponent<RectTransform>().sizeDelta.y;
        // Spreads the position across the area's size, centred on its local position. For example,
        // with x = 0 and width 400, randomX falls in [-200, 200].
        float randomX = (area.transform.localPosition.x) + Random.value * areaWInside - areaWInside / 2;
        float randomY = (area.transform.localPosition.y) + Random.value * areaHInside - areaHInside / 2;
        // The instance has no parent yet, so this position becomes its local position once
        // SetParent below keeps local values.
        inst.transform.position = new Vector3(randomX, randomY);

        // parent to MainUI
        inst.transform.SetParent(this.mainUI, false);

        // place behind crystal
        inst.transform.SetSiblingIndex(4);
    }

    public void OnCaseClick(int id, Vector3 pos)
    {
        // Pays immediately if the roll fails, no ad is ready, or a tap bonus is running. For
        // example, with chance 0.8 and a roll of 0.85, the cash is paid directly.
        if (Random.value > caseBonusChance || !AppodealManager.instance.IsAdReady() || tapManager.IsTapBonusActive())
        {
            GiveCaseRewards(id, pos);
        }
        else
        {
            var popup = Instantiate(caseBonusPopup, mainUI);
            popup.GetComponent<CaseBonusPopup>().SetCaseData(id, GetCaseRewardAmount());
            // Each popup lowers the chance by 0.1, down to a floor of 0.6: 1.0, then 0.9, and so
            // on to 0.6, where it stays.
            caseBonusChance = Mathf.Max(caseBonusChance - 0.1f, 0.6f);
        }
    }

    public void GiveCaseRewards(int id, Vector3 pos)
    {
        double cashGained = GetCaseRewardAmount();
        ManagerHelper.ScoreManager.AddCash(cashGained);
        AddRewardTween(cashGained, pos);
        SoundManager.instance.PlayCaseCollectedSound(id, 1);
        if (OnCollect != null)
            OnCollect(id, 1);
    }

    public void GiveDoubleCaseRewards(int id, Vector3 pos)
    {
        // Pays double cash and reports a count of 2 to OnCollect, but plays the sound with a count
        // of 1.
        double cashGained = GetCaseRewardAmount() * 2;
        ManagerHelper.ScoreManager.AddCash(cashGained);
        AddRewardTween(cashGained, pos);
        SoundManager.instance.PlayCaseCollectedSound(id, 1);
        if (OnCollect != null)
            OnCollect(id, 2);
    }

    double GetCaseRewardAmount()
    {
        // The reward is GetCashPerSecond times 120; for example, 50 yields 6000.
        return ManagerHelper.ScoreManager.GetCashPerSecond() * 120;
    }

    void AddRewardTween(double reward, Vector3 pos)
    {
        var inst = Instantiate(cashUI, pos, transform.rotation, mainUI);
        inst.transform.Find("CTText").GetComponent<Text>().text = Utility.ShortenNumber(reward);

        inst.transform.position = new Vector3(pos.x, pos.y);

        // Moves the label to CashTotalUI over one second; "DestroyObject" names the method iTween
        // calls on the label when the move completes.
        iTween.MoveTo(inst, iTween.Hash("position", GameObject.Find("CashTotalUI").transform.position, "time", 1.0f, "easetype", "easeOutCubic", "onComplete", "DestroyObject"));
    }

    /// <summary>
    /// Linear search that returns the first case with a matching id, or null when none matches.
    /// </summary>
    public Case GetCaseById(int id)
    {
        foreach (Case c in cases)
        {
            if(c.Id == id)
            {
                return c;
            }
        }

        return null;
    }
}
