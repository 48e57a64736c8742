/*
 * On Awake, pulls this RectTransform's bottom edge up 34 units and its top edge down 44 whenever
 * HasCutout reports a cutout.
 */
using UnityEngine;

public class CutoutMatching : MonoBehaviour
{
	void Awake()
	{
		Match();
	}
	
	private void Match()
	{
		if (HasCutout())
		{
			RectTransform rectTransform = transform as RectTransform;
			rectTransform.offsetMin = new Vector2(0, 34);
			rectTransform.offsetMax = new Vector2(0, -44);
		}
	}
	
	private bool HasCutout()
	{
        return false;
	}
}
