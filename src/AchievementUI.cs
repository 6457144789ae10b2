using UnityEngine;
using TMPro;
public class AchievementUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI title;
    [SerializeField] private TextMeshProUGUI desc;
    [SerializeField] private UnityEngine.UI.Image icon;
    /// <summary>
    /// Kept as a GameObject so it can be shown or hidden, while its text and bar components are
    /// looked up on each update.
    /// </summary>
    [SerializeField] private GameObject progressBar;

    public void SetTitle(string val)
    {
        title.text = val;
    }

    public void SetDescription(string val)
    {
        desc.text = val;
    }

    public void SetIcon(Sprite val)
    {
        icon.sprite = val;
    }

    public void SetProgressBar(string text, double capacity, double value)
    {
        // Requires a direct child named "Text" with a TextMeshProUGUI component, otherwise this
        // line throws.
        progressBar.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = text;

        // Capacity is applied before the value on the same TaskProgressBar.
        progressBar.GetComponent<TaskProgressBar>().SetCapacity(capacity);
        progressBar.GetComponent<TaskProgressBar>().SetValue(value);
    }

    public void SetProgressBarActive(bool val)
    {
        progressBar.SetActive(val);
    }
}
