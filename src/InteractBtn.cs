/*
 * Swaps the shoot button for an interact button while an interaction is available, and runs the
 * stored callback with its parameter when that button is clicked.
 */
using UnityEngine;
using System;

public class InteractBtn : MonoBehaviour {

    public GameObject shootBtn;
    public GameObject interactBtn;
    public static InteractBtn instance;

    Action<object> act;
    object param;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        HideBtn();
    }

    public void DisplayBtn(Action<object> action,object obj)
    {
        param = obj;
        act = action;
        shootBtn.SetActive(false);
        interactBtn.SetActive(true);
    }

    public void HideBtn()
    {
        param = null;
        act = null;
        shootBtn.SetActive(true);
        interactBtn.SetActive(false);
    }

    public void OnBtnClick()
    {
        // The focus-loss event is posted before the callback runs.
        this.postEvent(EventID.ON_LOSE_FOCUS);
        act.Invoke(param);
    }
}
