/*
 * Keeps the static activeObjectsCount equal to the number of enabled instances, since OnEnable and
 * OnDisable flip the private status flag and its setter adjusts the count.
 */
using UnityEngine;

public class GamePauseObject : MonoBehaviour
{
    public static int activeObjectsCount = 0;
    private bool _status = false;

    private bool status
    {
        get
        {
            return _status;
        }
        set
        {
            // The count moves only on a real change, so setting the same value twice cannot count
            // one object twice.
            if (_status != value)
            {
                _status = value;
                if (_status)
                {
                    activeObjectsCount++;
                }
                else
                {
                    activeObjectsCount--;
                }
            }
            
        }
    }
	void OnEnable () {
        status = true;
    }
    void OnDisable() {
        status = false;
    }
}
