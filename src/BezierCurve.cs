/*
 * Moves a transform's local position along two joined quadratic Bezier arcs, first from a start
 * point to a high point and then from the high point to an end point, as a coroutine started
 * through GameMain.I. The first Create overload takes a separate time for each arc. The second
 * starts from the current local position and splits one duration evenly. DoBezier advances each
 * arc by Time.deltaTime and snaps to the arc's end, and it calls the callback only after the
 * second arc finishes.
 */
using UnityEngine;
using System.Collections;
using System;
using Mars.Core.Result;

public class BezierCurve
{
	public BezierCurve ()
	{

	}

	public static Coroutine Create(Transform obj, Vector3 sPos, Vector3 ePos, Vector3 highPos, float sTime, float eTime, 
        Action callback = null)
    {
        return GameMain.I.StartCoroutine(DoBezier(obj, sPos, ePos, highPos, sTime, eTime, callback));
    }

	public static Coroutine Create(Transform obj, Vector2 ePos, Vector2 highPos, float time,Action callback=null)
    {
		// Vector2 arguments widen to Vector3 with z set to 0, so a time of 2 gives one second per
		// arc.
		return GameMain.I.StartCoroutine (DoBezier (obj, obj.transform.localPosition, ePos, highPos, time/2, time/2,callback));
	}
	public static IEnumerator DoBezier(Transform obj, Vector3 sPos, Vector3 ePos, Vector3 highPos, float sTime, float eTime, Action callback = null)
    {
        bool isToStart = true;
        float now = 0.0f;
        while (true)
        {
            if (isToStart)
            {
                if (now < sTime)
                {
                    now += Time.deltaTime;
                    float rate = now/sTime;
                    // The control point takes sPos's x and highPos's y. Example: sPos (0,0),
                    // highPos (4,2) and rate 0.5 give v1 (0,2), v2 (0,1), v3 (2,2) and position
                    // (1,1.5).
                    Vector3 v1 = new Vector3(sPos.x, highPos.y);
                    Vector3 v2 = Vector3.Lerp(sPos, v1, rate);
                    Vector3 v3 = Vector3.Lerp(v1, highPos, rate);
                    obj.localPosition = Vector3.Lerp(v2, v3, rate);
                    yield return null;
                }
                else
                {
                    // A zero or negative sTime lands here on the first pass, snapping straight to
                    // highPos.
                    obj.localPosition = highPos;
                    isToStart = false;
                    now = 0.0f;
                }
            }
            else
            {
                if (now < eTime)
                {
                    now += Time.deltaTime;
                    float rate = now / eTime;
                    Vector3 v1 = new Vector3(ePos.x, highPos.y);
                    Vector3 v2 = Vector3.Lerp(highPos, v1, rate);
                    Vector3 v3 = Vector3.Lerp(v1, ePos, rate);
                    obj.localPosition = Vector3.Lerp(v2, v3, rate);
                    yield return null;
                }
                else
                {
                    obj.localPosition = ePos;
                    if (callback != null)
                    {
                        callback();
                    }
                    // If the coroutine is stopped before this point, the callback never runs.
                    yield break;
                }
            }
        }
    }
}
