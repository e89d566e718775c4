/*
 * Maps each SDKType value to a new adapter instance for SDKCenter.Awake. Any value outside the
 * four cases returns null.
 */
using UnityEngine;

public class SDKFactory
{


    public static SDKBase GetSDK(SDKCenter.SDKType sdktype)
    {
        switch(sdktype)
        {
            case SDKCenter.SDKType.OppoSDK:
                return new OppoSDK();
            case SDKCenter.SDKType.YSDK:
                return new YSDK();
            case SDKCenter.SDKType.VivoSDK:
                return new VivoSDK();
            case SDKCenter.SDKType.MeiZu:
                return new MeizuSDK();
        }
        return null;
    }

}
