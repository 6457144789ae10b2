/*
 * Every 0.1 seconds, reads rank progress and the points needed for the next rank into the base
 * bar's fields, writes the percentage text and lets the base class rescale the bar.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Text;

public class RankProgressBar : BaseProgressBar
{
    private RankManager rankManager;
    public TextMeshProUGUI progressText;

    float updateTimer = .1f;

    void Start()
    {
        rankManager = ManagerHelper.RankManager;
        // rankManager is set first, then the base Start finds the bar image.
        base.Start();
    }

    void Update()
    {
        updateTimer -= Time.deltaTime;
        if (updateTimer < 0)
        {
            value = rankManager.GetCurrentRankProgress();
            capacity = rankManager.GetRequiredSkillPointForNextRank();
            // Capped at 100, e.g. progress 250 of 1000 shows "25.00% to next rank".
            float percentage = Mathf.Min(100, Convert.ToSingle(value / capacity) * 100);
            progressText.text = new StringBuilder().Append(percentage.ToString("0.00")).Append("%").Append(" to next rank").ToString();
            base.Update();
            updateTimer = 0.1f;
        }
    }
}
