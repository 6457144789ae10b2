/*
 * Grants skill point rewards for practice mini-games. On Start it reads any played count and
 * earned points saved to disk, zeroes that save and grants them with no animation. It then opens
 * the bonus popup for results carried in SceneBridge. Every grant goes through GivePracticeReward,
 * which logs an analytics event, notifies OnPracticeComplete listeners and adds the points. For a
 * non-zero screen position it also animates a label toward the skill point total.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class PracticeManager : MonoBehaviour {
    public delegate void PracticeEvent(int count);
    public static event PracticeEvent OnPracticeComplete;
    public GameObject practiceBonusPopup;
    public GameObject spUI;
    public Transform mainUI;

    void Start() {
        SerializablePracticeData data = CounterSerializer.LoadPracticeData();

        int playedCount = 0;
        double earnedReward = 0;
        if (data != null) {

            playedCount += data.playedCount;        
            earnedReward += data.earnedSp;

            // Zeroing the save right after reading it keeps the same games from being rewarded
            // again on the next Start.
            CounterSerializer.SavePracticeData(0, 0, 0);
        }

        if(playedCount > 0) {
            GivePracticeReward(playedCount, earnedReward, Vector3.zero);
        }

        if(SceneBridge.instance.playedGamesCount > 0) {
            ShowPracticeBonusPopup(SceneBridge.instance.playedGamesCount, SceneBridge.instance.earnedSp);
        }
    }

    private void ShowPracticeBonusPopup(int playedCount, double reward) {
        GameObject p = Instantiate(practiceBonusPopup, mainUI);
        p.GetComponent<PracticeBonusPopup>().SetRewardData(playedCount, reward);
        // The SceneBridge results are cleared once the popup holds them, so they are not shown a
        // second time.
        SceneBridge.instance.ResetPlayedData();
    }

    public void OnPracticeBonusReward(int playedCount, double reward, Vector3 pos) {
        // The bonus path doubles the reward, so 150 becomes 300.
        GivePracticeReward(playedCount, reward * 2.0, pos);
    }

    public void GivePracticeReward(int playedCount, double reward, Vector3 pos) {
        
        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        eventParams.Add("playedCount", playedCount);
        Analytics.CustomEvent("playedMiniGame", eventParams);

        if (OnPracticeComplete != null) {
            OnPracticeComplete(playedCount);
        }

        ManagerHelper.ScoreManager.IncreaseSkillPoint(reward);

        // Vector3.zero is the no-animation value, so a reward placed exactly at the origin is
        // never animated.
        if (pos != Vector3.zero) {
            AddRewardTween(reward, pos);
        }
    }

    private void AddRewardTween(double reward, Vector3 pos) {
        GameObject prefab = Instantiate(spUI, pos, transform.rotation);
        prefab.transform.Find("SPTText").GetComponent<Text>().text = Utility.ShortenNumber(reward);
        // Parenting without keeping the world position, then setting the position with a z of 0,
        // places the label at the x and y of pos under mainUI.
        prefab.transform.SetParent(mainUI, false);
        prefab.transform.position = new Vector3(pos.x, pos.y);
        // Moves the label over one second to the object named SkillPointTotalUI, which must exist
        // in the scene, and sends DestroyObject to the label when the move ends.
        iTween.MoveTo(prefab, iTween.Hash(
            "position", GameObject.Find("SkillPointTotalUI").transform.position,
            "time", 1f,
            "easetype", "easeOutCubic",
            "onComplete", "DestroyObject"
        ));
    }
}
