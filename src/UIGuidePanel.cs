/*
 * Runs one tutorial step at a time on an overlay. LoadStep moves the step's target under
 * highLightPanel and hooks its Button click. It toggles highLightBox2d by the step's clickable
 * flag, optionally adds a background click trigger to that box, and shows localized text. Each of
 * those clicks calls stepEndCallBack, which the owner assigns to advance the guide. EndStep
 * reverses every change and returns the target to its former parent; a step's effects persist
 * until EndStep runs.
 */
using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIGuidePanel : MonoBehaviour {
    //显示文本
    public Text guideWords;
    //显示文本父空间
    public Transform wordsTrans;
    //箭头图
    public Transform arrowTrans;

    //关于 HighLight 的设置
    public Transform highLightPanel;
    public Transform highLightBox2d;

    //目标交互港
    private Transform highLightObj;
    //目标父空间
    private Transform highLightObjParent;
    //当前进行步骤
    private UIGuideStep currentStep;
    /// <summary>
    /// Defaults to a no-op, so clicks before the owner assigns it do nothing.
    /// </summary>
    public Action stepEndCallBack = ()=>{ };

    public Button continueBtn;

    //目标游戏对象交互设置
    private EventTrigger.Entry myclick;

    public Localize localize;

    public void LoadStep(UIGuideStep step, Action callBack) {
        Debug.Log("LoadStep callBack is NUll?" + (callBack == null));
        currentStep = step;
        // Must run first: it captures the target's original parent before the move, which EndStep
        // needs to restore it.
        HighLightObject(step.highLightObj);//导入目标游戏对象
        HighLightObjectAddListener(step.highLightObj);//为目标游戏对象添加回调
        HighLightObjectEnableClick(step.highLightClickable);//目标游戏对象是否可交互？
        BackgroudClickNextStep(step.backgroudClickable);//背景可交互？
        // The text is a localization term, not literal display text.
        AddWords(step.showText);
    }

    //步骤结束时需要进行搬移回位
    public void EndStep()
    {
        Debug.Log("EndStep");

        RemoveContinueButton();
        RemoveArrow();
        RemoveWords();

        BackgroudClickNextStep(false);
        HighLightObjectEnableClick(false);

        // Runs before ResumeHightLightObject, which clears highLightObj; reversed, the listener
        // could no longer be found and would stay attached.
        HighLightObjectRemoveListener();
        ResumeHightLightObject();

        currentStep = null;
    }

    private void Awake()
    {
        Debug.Log("UIGuide Awake");
        // 初始化 背景可交互事件
        myclick = new  EventTrigger.Entry();
        myclick.eventID = EventTriggerType.PointerClick;
        myclick.callback.AddListener(OnBackGroudClick);
    }

    //将目标交互港放置到指定位置
    private void HighLightObject(Transform desTran)
    {
        if (desTran == null)
        {
            return;
        }

        highLightObj = desTran;
        highLightObjParent = desTran.parent;
        // SetParent keeps the world position, so the target stays in place visually while drawn
        // under the highlight panel.
        ChangeParent(desTran, highLightPanel);
    }
    //将目标交互港放置带指定游戏对象下
    private void ResumeHightLightObject()
    {
        if (highLightObj == null || highLightObjParent == null)
        {
            return;
        }
        ChangeParent(highLightObj, highLightObjParent);
        highLightObj = null;
        highLightObjParent = null;
    }

    private void ChangeParent(Transform obj, Transform parent)
    {
        if (obj == null || parent == null)
        {
            return;
        }
        obj.SetParent(parent);
    }

    //关于HightLight对象添加回调
    private void HighLightObjectAddListener(Transform desTran)
    {
        if (desTran == null)
        {
            return;
        }
        Button button = desTran.GetComponent<Button>();
        if (button != null)
        {
            // Pressing the highlighted button ends the step.
            button.onClick.AddListener(OnStepEnd);
        }
    }

    //关于HightLight对象移除该回调
    private void HighLightObjectRemoveListener()
    {
        if (highLightObj == null)
        {
            return;
        }
        Button button = highLightObj.GetComponent<Button>();
        if (button != null)
        {
            button.onClick.RemoveListener(OnStepEnd);
        }
    }

    private void HighLightObjectEnableClick(bool ret)
    {
        if (highLightBox2d == null)
        {
            return;
        }
        // The box is active when the target is not clickable and hidden when it is.
        highLightBox2d.gameObject.SetActive(!ret);
    }

    private void BackgroudClickNextStep(bool ret)
    {
        if (highLightBox2d == null)
        {
            return;
        }

        EventTrigger et = highLightBox2d.GetComponent<EventTrigger>();

        if (et == null)
        {
            return;
        }

        // Background clicks end the step only while the entry is in the box's trigger list.
        if (ret)
        {
            et.triggers.Add(myclick);
        }
        else
        {
            et.triggers.Remove(myclick);
        }
    }

    private void AddWords(string words)
    {
        // Null or empty text leaves the words hidden.
        if (guideWords == null || words == null || words.Length <= 0)
        {
            return;
        }

        localize.SetTerm(words, "Font_MyriadPro");
        wordsTrans.gameObject.SetActive(true);
    }

    private void RemoveWords()
    {
        if (guideWords == null)
        {
            return;
        }

        // Clears the term before hiding the text holder.
        localize.SetTerm(string.Empty, "Font_MyriadPro");
        wordsTrans.gameObject.SetActive(false);
    }

    private void AddArrow()
    {
        if (arrowTrans == null)
        {
            return;
        }
        arrowTrans.gameObject.SetActive(true); 
    }

    private void RemoveArrow()
    {
        if (arrowTrans == null)   
        {
            return;
        }
        arrowTrans.gameObject.SetActive(false);
    }

    private void AddContinueButton()
    {
        if (continueBtn == null)
        {
            return;
        }
        continueBtn.gameObject.SetActive(true);
        continueBtn.onClick.AddListener(OnStepEnd);
    }

    private void RemoveContinueButton()
    {
        if (continueBtn == null)
        {
            return;
        }
        continueBtn.gameObject.SetActive(false);
        continueBtn.onClick.RemoveListener(OnStepEnd);
    }

    void OnStepEnd()
    {
        Debug.Log("OnStepEnd");
        // Highlighted button, continue button and background clicks all end in this same callback.
        stepEndCallBack();
    }

    void OnBackGroudClick(BaseEventData eventData)
    {
        Debug.Log("OnBackGroudClick");
        stepEndCallBack();
    }
}
