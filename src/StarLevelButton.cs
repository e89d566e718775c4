/*
 * Starts a level on click: the play page opens at once, and a coroutine waits until no panel
 * animation is running before it starts the level.
 */
using UnityEngine;
using System.Collections;
using RalbeVo;

[RequireComponent(typeof(UnityEngine.UI.Button))]
public class StarLevelButton : MonoBehaviour
{
    /// <summary>
    /// Blocks repeat clicks until the level has been started.
    /// </summary>
    private bool isPressed;
    /// <summary>
    /// 响应点击事件
    /// </summary>
    public void OnClick()
    {
	    if (!isPressed)
	    {
	        isPressed = true;
            UIAssistant.main.JumpPlayShowPage();
		    StartCoroutine(StartLevelRoutine());
            
	    }
    }

    IEnumerator StartLevelRoutine()
    {
		while (CPanel.uiAnimation > 0)
        {
            yield return 0;
        }
		FieldAssistant.main.StartLevel(true);
        isPressed = false;
    }
}
