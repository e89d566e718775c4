/*
 * Routes the MobileHers hooks to static methods of one Java class through Unity's Android bridge,
 * so each query becomes a JNI call whose result comes back as a C# int or string.
 */
using UnityEngine;

//安卓实现接口
public class AndroidHers : MobileHers
{
    public const string HersClassName = "com.jallaza.pub.poptalescn.PopLoginController";
    public const string HersGetUserIdMethod = "HersGetUserId";
    public const string HersGetDeviceIdMethod = "HersGetDeviceId";
    public const string HersIsLoginMethod = "HersIsLogin";
    public const string HersBackToApp = "BackToHersApp";


    /// <summary>
    /// Created with each AndroidHers object, and both CallStatic helpers below go through this one
    /// handle.
    /// </summary>
    AndroidJavaClass hersJavaClass = new AndroidJavaClass(HersClassName);


    protected override bool _IsLoggin()
    {
        // The Java side reports login state as an int: 0 means logged in, and any other value,
        // such as 1 or -1, yields false.
        int value = CallStatic<int>(HersIsLoginMethod);
        if (value == 0)
        {
            return true;
        }
        return false;
    }

    protected override string _GetUserId()
    {
        return CallStatic<string>(HersGetUserIdMethod);
    }

    protected override string _GetDeviceId()
    {
        return CallStatic<string>(HersGetDeviceIdMethod);
    }
    protected override void _BackToHersApp()
    {
        CallStatic(HersBackToApp);
    }

    public T CallStatic<T>(string methodName, params object[] args)
    {
        return hersJavaClass.CallStatic<T>(methodName, args);
    }

    public void CallStatic(string methodName, params object[] args)
    {
        hersJavaClass.CallStatic(methodName, args);
    }

}
