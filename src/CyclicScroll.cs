/*
 * Moves this object's local y, or x when Vertical is off, linearly from StartValue toward EndValue
 * over Duration seconds, then jumps back and repeats. currValue holds the time elapsed in the
 * current cycle. AdjustValue and CalcCurrValue derive it from the object's present position so the
 * loop carries on from where the object sits, and SetData or SetTime recompute it after the
 * settings change.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 滚屏
/// </summary>
public class CyclicScroll : MonoBehaviour {
	
	[Tooltip("是否垂直滚动")]
	public bool Vertical = true;
	[Tooltip("滚动一圈后重置的位置")]
	public float StartValue = 0;
	[Tooltip("滚动结束位置")]
	public float EndValue = 0;
	[Tooltip("滚动周期")]
	public float Duration = 0f;
	private float range;
	private float currValue;
    public bool IsMovable = true;

    private bool isInit = false;

    void Awake()
    {
        if (isInit)
            return;

        AdjustValue();
    }

    void Update ()
    {

        if (!IsMovable)
            return;

		if(Duration <= 0)
		{
			return;
		}
		
		currValue += Time.deltaTime;
		
		// Subtracting keeps the overshoot, e.g. with Duration 2 an elapsed 2.1 becomes 0.1 rather
		// than 0.
		if(currValue > Duration)
		{
			currValue -= Duration;
		}

		if (Vertical)
        {
            var temp = transform.localPosition;
            temp.y = Mathf.Lerp(StartValue, EndValue, currValue / Duration);
            transform.localPosition = temp;
        }
		else
        {
            var temp = transform.localPosition;
            temp.x = Mathf.Lerp(StartValue, EndValue, currValue / Duration);
            transform.localPosition = temp;
        }
	}

    private void AdjustValue()
    {
        isInit = true;
        range = EndValue - StartValue;
        CalcCurrValue();
    }

    private void CalcCurrValue()
    {
        if (Duration > 0)
        {
            if (Vertical)
            {
                // Turns position into elapsed time, e.g. StartValue 0, EndValue 100, Duration 4
                // and y 25 give 1 second.
                currValue = (transform.localPosition.y - StartValue) / range * Duration;
            }
            else
            {
                currValue = (transform.localPosition.x - StartValue) / range * Duration;
            }
        }
    }

    public void SetData(float startValue, float endValue, float duration, bool vertical = true)
    {
        StartValue = startValue;
        EndValue = endValue;
        Vertical = vertical;
        Duration = duration;

        AdjustValue();
    }

    /// <summary>
    /// Keeps the current position and recomputes the elapsed time for the new duration, so only the
    /// speed changes.
    /// </summary>
    public void SetTime(float duration)
    {
        Duration = duration;

        CalcCurrValue();
    }
}
