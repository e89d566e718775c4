/*
 * Static facade for account queries: each public method forwards to a protected virtual hook on an
 * instance, and the base hooks return fixed fallback values that AndroidHers overrides with Java
 * calls.
 */
using UnityEngine;

using JsonFx.Json;
using MiniJSON;
using System;

public class MobileHers
{
    private static MobileHers _instance;
    private static MobileHers instance
    {
        get
        {
            // Each access builds a new AndroidHers, so no state carries over between calls and
            // _instance holds only the most recent object.
            _instance = new AndroidHers();
            return _instance;
        }
    }


    public static void Login(System.Action<int> callback)
    {
    }

    //是否已登录炫舞账号
    public static bool IsLoggin()
    {
        return instance._IsLoggin();
    }

    // 炫舞号
    public static string GetUserId()
    {
        return instance._GetUserId();
    }

    public static string GetDeviceId()
    {
        return instance._GetDeviceId();
    }

    public static void BackToHersApp()
    {
        instance._BackToHersApp();
    }

    protected virtual void _Login(System.Action<int> callback)
    {
        if (callback != null)
            callback(0);
    }

    protected virtual bool _IsLoggin()
    {
        return false;
    }

    protected virtual string _GetUserId()
    {
        return "5";
    }

    protected virtual string _GetDeviceId()
    {
        return "d44671abde182d1aca3518f08f439c7d";
    }

    protected virtual void _BackToHersApp()
    {
    }
}
