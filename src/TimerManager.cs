using System.Collections.Generic;
using UnityEngine;

public class TimerManager : MonoBehaviour {

    // countdown timer list
    private List<TimerInfo> timerList = new List<TimerInfo>();

	// Update is called once per frame
	void Update () {

        // list that stores timers to be removed
        List<TimerInfo> finishedTimers = new List<TimerInfo>();

        // process all timers
        foreach(TimerInfo aTimer in timerList.ToArray())
        {
            // decrease time
            aTimer.remaining -= Time.deltaTime;

            // check if timer is up
            if(aTimer.remaining < 0)
            {
                // execute callback
                aTimer.function();

                // if timer is repeating then reset the time else add to the delete list
                if(aTimer.repeating)
                    aTimer.remaining = aTimer.duration;
                else
                    finishedTimers.Add(aTimer);
            }
        }

        // remove all finished timers
        foreach(TimerInfo finishedTimer in finishedTimers)
        {
            // Removal waits until after the loop, because changing the list while iterating over
            // it would throw.
            timerList.Remove(finishedTimer);
        }
	}

    // format timer parameters and pass to the list
    public void CreateNewTimer(float time, TimerInfo.TimerCallback callback, bool repeating)
    {
        TimerInfo timerInfo = new TimerInfo();

        timerInfo.duration = time;
        timerInfo.remaining = time;
        timerInfo.function = callback;
        timerInfo.repeating = repeating;

        timerList.Add(timerInfo);
    }
}
