using UnityEngine;

public class TutorialManager : MonoBehaviour {

    // tutorial popup
    public GameObject beginningTutorial;

	// Use this for initialization
	void Start () {

        // check score if it is default show tutorial else hide it
        if(ManagerHelper.ScoreManager.GetTotalSkillPoint() == 0)
        {
            beginningTutorial.SetActive(true);
        }
        else
        {
            beginningTutorial.SetActive(false);
        }
	}
}
