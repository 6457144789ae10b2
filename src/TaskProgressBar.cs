/*
 * Stores a value and a capacity through its setters and every 0.05 seconds sets the Slider to
 * value/capacity, e.g. 3 of 5 gives 0.6, so a change shows within about that interval.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskProgressBar : MonoBehaviour
{
    protected double value = 0;
   
    Slider slider;
    protected double capacity = 1;

    float updateTimer = .05f;

    protected void Start()
    {
        slider = transform.GetComponent<Slider>();
    }

    protected void Update()
    {
        updateTimer -= Time.deltaTime;
        if (updateTimer < 0)
        {
            slider.value = (float)(value / capacity);
            updateTimer = 0.05f;
        }
    }

    public void SetValue(double newValue)    
    {        
        value = newValue;
    }

    public void SetCapacity(double newCapacity)    
    {
        capacity = newCapacity;
    }
    
}
