/*
 * Scales this object from unit size to double over Duration seconds, holds for half a second, then
 * scales back to unit size, once from Start.
 */
using TorviMex.UI.Test;
using System.Collections;
using UnityEngine;

public class ScaleAnimationTest : BaseAnimation
{
    public float Duration = 1.50f;

    private bool isScaling = false;

	// Use this for initialization
	void Start () {
        StartCoroutine(DoScale());
	}
	
    IEnumerator DoScale() 
    {
        // isScaling makes a second call during a run end at once instead of overlapping.
        if (isScaling) yield break;

        isScaling = true;
        float startTime = Time.time;
        
        while (Time.time - startTime < Duration) 
        {
            // Elapsed time over Duration, e.g. 0.75s of 1.5s gives 0.5, halfway between the two
            // scales.
            var amount = (Time.time - startTime) / Duration;
            transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 2f, amount);
            yield return null;
        }

        // The last loop frame stops short of amount 1, so the exact end scale is set here.
        transform.localScale = Vector3.one * 2f;
        
        yield return new WaitForSeconds(0.5f);
        
        startTime = Time.time;
        
        while (Time.time - startTime < Duration)
        {
            var amount = (Time.time - startTime) / Duration;
            transform.localScale = Vector3.Lerp(Vector3.one * 2f, Vector3.one, amount);
            yield return null;
        }

        transform.localScale = Vector3.one;
        isScaling = false;
    }
}
