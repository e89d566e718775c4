/*
 * Holds a login Button reference; Awake and LoginOnClick have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class SDKButCtrl : MonoBehaviour {


    public Button LoginBut;


    public void Awake()
    {

    }

    public void LoginOnClick()
    {
        
    }
}
