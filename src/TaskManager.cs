using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class TaskManager : MonoBehaviour {


    public GameObject taskUI;
    public GameObject spAnim;
    public GameObject cashAnim;
    public GameObject spAnimTarget;
    public GameObject cashAnimTarget;

    // list of tasks that are declared in editor
    public List<Task> tasks;

    // timer for updating the ui every second.
    //because running the ui update every frame is very inefficient
    private float taskUpdateTimer;

    // task id => game object dictiornary 
    private Dictionary<int, GameObject> taskPanels = new Dictionary<int, GameObject>();

    // task id => time started
    private Dictionary<int, double> startTimes = new Dictionary<int, double>();

    // task multipliers are base on upgrades
    private double taskSkillMultiplier = 1;
    private double taskCashMultiplier = 1f;


    // format event handler
    public delegate void TaskEvent(int id);
    public static event TaskEvent OnTaskCompleted;


    // Use this for initialization
    void Start () {

        // get the grid layout to contain the task panels
        GridLayoutGroup taskContainer = GameObject.Find("TaskContainer").GetComponentInChildren<GridLayoutGroup>();

        // generate task ui
        foreach(Task task in tasks)
        {
            // instantiate simple task ui
            GameObject taskObj = Instantiate(taskUI, transform.position, transform.rotation);
            
            // expand to the grid layout container
            taskObj.transform.SetParent(taskContainer.transform, false);

            // get idle state
            GameObject idleState = taskObj.transform.Find("ButtonState").gameObject;

            // title
            idleState.transform.Find("Title").GetComponent<TextMeshProUGUI>().text = task.Title;

            // rewards
            Transform rewardTransform = idleState.transform.Find("Rewards");
            // This first pass uses only the upgrade multipliers; UpdateTaskUI adds the boost
            // multipliers within about a second.
            rewardTransform.Find("SPText").GetComponent<TextMeshProUGUI>().text = Utility.ShortenNumber(task.Reward.sp * taskSkillMultiplier);
            rewardTransform.Find("CashText").GetComponent<TextMeshProUGUI>().text = Utility.ShortenNumber(task.Reward.cash * taskCashMultiplier);

            // tasks duration
            Transform timeTransform = idleState.transform.Find("Time");
            timeTransform.Find("TimeText").GetComponent<TextMeshProUGUI>().text = Utility.ShortenTime(task.Duration).ToString();

            // add on clicked event
            idleState.GetComponentInChildren<Button>().onClick.AddListener(
                delegate
                {
                    onStartClick(task.Id);
                });

            // store panel for later use
            taskPanels.Add(task.Id, taskObj);
        }

        // load task data if exist
        LoadTaskData();
    }

    // Update is called once per frame
    void Update ()
    {
        // get current time
        double currentSeconds = Utility.GetCurrentTimeSpan().TotalSeconds;
        double currentMilliseconds = Utility.GetCurrentTimeSpan().TotalMilliseconds;

        // store tasks that were completed
        List<int> finishedTasks = new List<int>();

        // go through all timers
        foreach (KeyValuePair<int, double> timerInfo in startTimes)
        {
            // get current task
            Task relatedTask = GetTaskById(timerInfo.Key);

            // get the time passed in seconds
            int passedTime = System.Convert.ToInt32(currentSeconds - timerInfo.Value);

            // get the time plassed in milliseconds
            float passedTimeMs = System.Convert.ToSingle(currentMilliseconds - (timerInfo.Value * 1000));

            // get the time remaining is seconds and milliseconds
            int remainingTime = relatedTask.Duration - passedTime;
            // The milliseconds value decides when the task is done, and the rounded seconds value
            // is only for the countdown text.
            float remainingTimeMs = (relatedTask.Duration * 1000) - passedTimeMs;

            // get the panel task
            GameObject taskObj = taskPanels[timerInfo.Key];
            GameObject progressState = taskObj.transform.Find("RunningState").gameObject;

            // check if task is still running
            if (remainingTimeMs > 0)
            {
                // pass and set progress bar value
                TaskProgressBar progressBar = progressState.transform.Find("ProgressBar").GetComponent<TaskProgressBar>();
                progressBar.SetValue(passedTimeMs);

                // update text
                progressState.transform.Find("TimeCounter").GetComponent<TextMeshProUGUI>().text = "Completed in " + Utility.ConvertSecondsToTimeDisplay(remainingTime);
            }
            else
            {
                // task is finished and add to the finsihed tasks
                finishedTasks.Add(timerInfo.Key);

                // toggle ui
                progressState.SetActive(false);
                taskObj.transform.Find("ButtonState").gameObject.SetActive(true);


                // generate the cash animation
                GameObject cashObj = Instantiate(cashAnim, transform.position, transform.rotation);
                cashObj.transform.Find("CTText").GetComponent<Text>().text 
                    = Utility.ShortenNumber(relatedTask.Reward.cash * taskCashMultiplier * AppodealManager.instance.GetActiveCashMultiplier());
                // The cash popup starts 150 px to the right of the panel and the skill point popup
                // 150 px to the left, so the two do not overlap.
                addTween(cashObj, taskObj.transform.position - new Vector3(-150f, 0), cashAnimTarget.transform.position);


                // generate the skill point animation
                GameObject spObj = Instantiate(spAnim, transform.position, transform.rotation);
                spObj.transform.Find("SPTText").GetComponent<Text>().text
                    = Utility.ShortenNumber(relatedTask.Reward.sp * taskSkillMultiplier * AppodealManager.instance.GetActiveSkillMultiplier());
                addTween(spObj, taskObj.transform.position - new Vector3(150f, 0), spAnimTarget.transform.position);
                

                // pass the rewards
                ManagerHelper.ScoreManager.AddTaskRewards(relatedTask,
                    taskSkillMultiplier * AppodealManager.instance.GetActiveSkillMultiplier(),
                    taskCashMultiplier * AppodealManager.instance.GetActiveCashMultiplier());
            }
        }

        // remove completed tasks from the domain
        foreach(int taskId in finishedTasks)
        {
            startTimes.Remove(taskId);

            // save task data
            SaveTaskData();

            // play finished task sound, separate task id by 1 second
            SoundManager.instance.PlayTaskCompletedSound(taskId);

            // send event to listeners
            if(OnTaskCompleted != null)
            {
                OnTaskCompleted(taskId);
            }
        }

        // used to update the taak ui every second
        taskUpdateTimer += Time.deltaTime;
        // Reward text is refreshed about once a second so that multiplier changes show up without
        // rebuilding the UI every frame.
        if(taskUpdateTimer > 1f)
        {
            taskUpdateTimer = 0;
            UpdateTaskUI();
        }
    }

    // for simple move tween animation to the target position
    private void addTween(GameObject obj, Vector3 startPos, Vector3 targetPos)
    {
        // expand object to the main UI
        obj.transform.SetParent(GameObject.Find("MainUI").transform, false);
        obj.transform.position = new Vector3(startPos.x, startPos.y);

        // scale up and down
        iTween.ScaleBy(obj, iTween.Hash("x", 2, "y", 2, "time", 0.6f, "easetype", "easeOutCubic"));
        // Starts after the first tween ends, halving the size back to the original.
        iTween.ScaleBy(obj, iTween.Hash("x", 0.5, "y", 0.5, "time", 0.6f, "delay", 0.6f, "easetype", "easeInQuad"));

        // move tween and revert back to original size after maximum hit
        iTween.MoveTo(obj, iTween.Hash("position", targetPos, "time", 1.5f, "oncompleteparams", obj,
            "oncomplete", "destroyObject", "oncompletetarget", gameObject, "easetype", "easeInSine"));
    }

    // destory game ojbect without declaring in the interface
    private void destroyObject(GameObject obj)
    {
        Destroy(obj);
    }


    // load data from serializer
    private void LoadTaskData()
    {
        // load dict
        startTimes = CounterSerializer.LoadTaskData();

        // if there is no saved data, initialize dict
        if (startTimes == null)
            startTimes = new Dictionary<int, double>();

        // update all tasks
        foreach(KeyValuePair<int, double> timer in startTimes)
        {
            InitRunningTask(timer.Key);
        }
    }

    // save data to serializer
    private void SaveTaskData()
    {
        CounterSerializer.SaveTaskData(startTimes);
    }


    // callback when the start button is clicked
    private void onStartClick(int id)
    {
        // get the times
        double startTimeStamp = Utility.GetCurrentTimestamp();

        // save the data and set ui tween animation
        startTimes.Add(id, startTimeStamp);
        // Start times are wall-clock timestamps that get saved, so a task keeps counting down
        // while the app is closed and completes on the next load.
        InitRunningTask(id);

        // play task start sound
        SoundManager.instance.PlayTaskStartSound();

        // save task data
        SaveTaskData();
    }


    // change the task state to running state
    private void InitRunningTask(int id)
    {
        // get game obj
        GameObject taskObj = taskPanels[id];

        // change to running state
        GameObject progressState = taskObj.transform.Find("RunningState").gameObject;
        progressState.SetActive(true);
        taskObj.transform.Find("ButtonState").gameObject.SetActive(false);

        // instantiate the progress bar and update settings
        TaskProgressBar progressBar = progressState.transform.Find("ProgressBar").GetComponent<TaskProgressBar>();
        // The capacity is in milliseconds, to match the passedTimeMs values that Update feeds to
        // SetValue.
        progressBar.SetCapacity(GetTaskById(id).Duration * 1000);
        progressBar.SetValue(0);
    }

    // get the task by the id
    private Task GetTaskById(int id)
    {
        foreach(Task task in tasks)
        {
            if (task.Id == id)
                return task;
        }

        return null;
    }

    // add multiplier for both skill and cash rewards
    public void AddTaskMultiplier(double multiplier)
    {
        AddTaskSkillMultiplier(multiplier);
        AddTaskCashMultiplier(multiplier);
    }

    // add multiplier to skill multiplier
    public void AddTaskSkillMultiplier(double multiplier)
    {
        // Multipliers multiply together: two upgrades of 2 give 4.
        taskSkillMultiplier *= multiplier;
    }

    // add multiplier to cash multiplier
    public void AddTaskCashMultiplier(double multiplier)
    {
        taskCashMultiplier *= multiplier;
    }


    // update the task ui rewards
    private void UpdateTaskUI()
    {
        foreach (KeyValuePair<int, GameObject> timerInfo in taskPanels)
        {
            // get current task
            Task relatedTask = GetTaskById(timerInfo.Key);

            // get the panel task
            GameObject taskObj = timerInfo.Value;
            GameObject idleState = taskObj.transform.Find("ButtonState").gameObject;
            Transform rewardsTransform = idleState.transform.Find("Rewards");

            // update
            idleState.transform.Find("Title").GetComponent<TextMeshProUGUI>().text = relatedTask.Title;
            rewardsTransform.Find("SPText").GetComponent<TextMeshProUGUI>().text
                = Utility.ShortenNumber(relatedTask.Reward.sp * taskSkillMultiplier * AppodealManager.instance.GetActiveSkillMultiplier());
            rewardsTransform.Find("CashText").GetComponent<TextMeshProUGUI>().text
                = Utility.ShortenNumber(relatedTask.Reward.cash * taskCashMultiplier * AppodealManager.instance.GetActiveCashMultiplier());
        }
    }
}
