/*
 * Each time the effect is enabled, it applies the inspector's sorting layer and order to its
 * renderer, moves an unparented effect under the field's slot folder and can schedule its own
 * removal through ContentAssistant.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleEffect : MonoBehaviour
{
    private ParticleSystem ps;
    
    public string sortingLayer;
    public int sortingOrder;
    
    public bool killAfterLifetime = true;

    private void OnEnable()
    {
        ps = GetComponent<ParticleSystem>();
        GetComponent<Renderer>().sortingLayerName = sortingLayer;
        GetComponent<Renderer>().sortingOrder = sortingOrder;
        if (killAfterLifetime)
        {
            StartCoroutine("Kill");
        }
        if (transform.parent == null)
        {
            transform.parent = FieldAssistant.main.slotFolder.transform;
        }
    }

    private void OnDisable()
    {

    }
    IEnumerator Kill()
    {
        // The wait is duration plus the start lifetime multiplier, so 1 and 0.5 wait 1.5 seconds;
        // ps comes from OnEnable, so the object needs a ParticleSystem.
        yield return new WaitForSeconds(ps.main.duration + ps.main.startLifetimeMultiplier);
        ContentAssistant.main.DestroyItem(gameObject);
    }
}
