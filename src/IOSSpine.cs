/*
 * Adds nothing to MobileSpine, so every hook keeps its base behavior.
 */
using UnityEngine;

public class IOSSpine : MobileSpine {

}
