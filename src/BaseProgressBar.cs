/*
 * Each frame, scales the child image named "progressBar" along x by value/capacity, capped at 1,
 * so subclasses only have to set the two protected fields.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class BaseProgressBar : MonoBehaviour
{
    protected double value = 0;
  
    Image valueImage;
    protected double capacity = 1;    

    protected void Start()
    {        
        valueImage = transform.Find("progressBar").GetComponent<Image>();
    }

    protected void Update()
    {    
        valueImage.transform.localScale = new Vector3(Mathf.Min(1, Convert.ToSingle(value / capacity)), 1, 1);     
    }

    
}
