/*
 * Base for the platform adapters. Init loads the Java class named by SDKCenter and keeps the
 * object returned by its static GetInstance for later calls.
 */
using UnityEngine;

public class SDKBase
{

    protected AndroidJavaClass ajc;
    protected AndroidJavaObject ajo;
    protected bool CanUse;
    public string Token=string.Empty;
    public string ClassName;
    public void Init()
    {
        Debug.LogError("SDK接口开始对接");
        ClassName= SDKCenter.Instance.JavaCalssName;
        ajc = new AndroidJavaClass(ClassName);
          ajo = ajc.CallStatic<AndroidJavaObject>("GetInstance");
          CanUse = (ajo != null);
    }
}
