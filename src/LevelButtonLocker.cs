/*
 * Empty component; RequireComponent makes Unity add a Button alongside it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class LevelButtonLocker : MonoBehaviour {

}
