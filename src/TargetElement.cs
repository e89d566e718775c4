/*
 * One level-target cell: it shows how many of a target element are still needed, or a tick or
 * cross, in the start, in-game or end layout. TargetsLayout sets sessionTarget and targetsType,
 * then calls InitLabel, InitInvoke or InitMark. In-game cells either poll on a timer in Update or,
 * after InitInvoke, update together through the static refresh action whenever RefreshAll is
 * called.
 */
using UnityEngine;
using System;

public class TargetElement : MonoBehaviour
{
    public UnityEngine.UI.Text text;
    public UnityEngine.UI.Image image;
    public UnityEngine.UI.Image tick;
    public UnityEngine.UI.Image cross;
    public float updateDelay = 0;
    public TargetsLayout.TargetsType targetsType;

    public Animation anim;
    public PopSessionAssistant.SessionTarget sessionTarget;
    /// <summary>
    /// Shared by all subscribed cells; it starts as an empty action so RefreshAll can invoke it
    /// with no cells.
    /// </summary>
    public static Action refresh = () => { };

    void Awake()
    {
        anim = GetComponent<Animation>();
    }

    void Start()
    {
       
    }

    // A pooled or destroyed element leaves the shared refresh; InitInvoke adds it again when reused.
    void OnDisable()
    {
        refresh -= UpdateLabel;
    }

    private float lastTime;
    /// <summary>
    /// Polls only for in-game cells with a positive delay, at most once per updateDelay of unscaled
    /// time, so a zero time scale does not stop it.
    /// </summary>
    void Update()
    {
        if (targetsType != TargetsLayout.TargetsType.TargetsInGame)
        {
            return;
        }
        if (updateDelay <= 0)
            return;
        if (lastTime + updateDelay > Time.unscaledTime)
            return;
        lastTime = Time.unscaledTime;
        UpdateLabel();
    }

    /// <summary>
    /// A positive requireNum counts down: with 10 required and 4 collected the text shows 6, and at
    /// 10 or more collected the text hides and the tick shows. A negative requireNum shows how many
    /// matching elements remain on the field, with the tick once none remain. A requireNum of 0
    /// changes nothing.
    /// </summary>
    void UpdateLabel()
    {
        if (text != null && sessionTarget != null)
        {
            int collected = PopSessionAssistant.main.FindCollectedTargetNum(sessionTarget.elementId, sessionTarget.isGroup);
            if (collected > 0)
            {               
                if (sessionTarget.requireNum > 0)
                {
                    int toNum = sessionTarget.requireNum - collected;
                    if (toNum > 0)
                    {
                        text.text = "" + toNum;
                    }
                    else
                    {
                        text.gameObject.SetActive(false);
                        tick.gameObject.SetActive(true);
                    }
                }
                else if (sessionTarget.requireNum < 0)
                {
                    int fn = FieldAssistant.GetFieldElementNum(sessionTarget.elementId, sessionTarget.isGroup);
                    if (fn > 0)
                    {
                        text.text = "" + fn;
                    }
                    else
                    {
                        text.gameObject.SetActive(false);
                        tick.gameObject.SetActive(true);
                    }
                }
            }
            else
            {       
                if (sessionTarget.requireNum > 0)
                {
                    text.text = "" + Mathf.Max(0, sessionTarget.requireNum);
                }
                else if (sessionTarget.requireNum < 0)
                {
                    int fn = FieldAssistant.GetFieldElementNum(sessionTarget.elementId, sessionTarget.isGroup);
                    text.text = "" + fn;
                }
            }
        }
    }

    /// <summary>
    /// End-screen mark: the number is hidden, and the tick shows when the target is met and the
    /// cross otherwise, by the same rules as UpdateLabel.
    /// </summary>
    public void InitMark()
    {
        text.gameObject.SetActive(false);
        if (sessionTarget.requireNum > 0)
        {
            int collected = PopSessionAssistant.main.FindCollectedTargetNum(sessionTarget.elementId, sessionTarget.isGroup);
            int toNum = sessionTarget.requireNum - collected;
            if (toNum > 0)
            {
                tick.gameObject.SetActive(false);
                cross.gameObject.SetActive(true);
            }
            else
            {
                tick.gameObject.SetActive(true);
                cross.gameObject.SetActive(false);
            }
        }
        else if (sessionTarget.requireNum < 0)
        {
            int fn = FieldAssistant.GetFieldElementNum(sessionTarget.elementId, sessionTarget.isGroup);
            if (fn > 0)
            {
                tick.gameObject.SetActive(false);
                cross.gameObject.SetActive(true);
            }
            else
            {
                tick.gameObject.SetActive(true);
                cross.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Start-screen count: the required number, or for a negative requireNum the count in the level
    /// profile rather than on the field.
    /// </summary>
    public void InitLabel()//仅target特例
    {
        tick.gameObject.SetActive(false);
        cross.gameObject.SetActive(false);
        text.gameObject.SetActive(true);
        if (sessionTarget.requireNum > 0)
        {
            text.text = "" + sessionTarget.requireNum;
        }
        else if (sessionTarget.requireNum < 0)
        {
            int n = LevelProfile.main.GetLevelElementNum(sessionTarget.elementId, sessionTarget.isGroup);
            text.text = "" + n;
        }
    }

    /// <summary>
    /// Setting updateDelay to -1 stops the polling in Update, so from here the label changes only
    /// through RefreshAll.
    /// </summary>
    public void InitInvoke()
    {
        UpdateLabel();
        updateDelay = -1;
        refresh += UpdateLabel;
    }

    public static void RefreshAll()
    {
        refresh.Invoke();
    }

    /// <summary>
    /// A running animation is not restarted.
    /// </summary>
    public void playTargetReach()
    {
        if (anim.isPlaying)
            return;
        anim.Play("TargetGridElement");
    }
}
