/*
 * At Start, fits an orthographic camera to the screen's aspect ratio and publishes the visible
 * half-width and half-height, in world units, to Platform.
 */
using UnityEngine;

public class SceenMatchExtendMode : MonoBehaviour
{
	Camera _camera;
	
	float refSize;
	
	float lastSceenWidth = -1;
	float lastSceenHeight = -1;

	void Start ()
	{
		_camera = GetComponent<Camera>();
		refSize = _camera.orthographicSize;
		
		Adjust();
	}
	
	private void Adjust()
	{
		int width = Screen.width;
		int height = Screen.height;
		// Returns early when the size matches the previous call; the -1 starting values make sure
		// the first call runs.
		if (lastSceenHeight == height && lastSceenWidth == width)
		{
			return;
		}
		lastSceenWidth = width;
		lastSceenHeight = height;
		
		float standardPhoneNumberRatio = 16F / 9F;
		
		Vector2 screnSize = new Vector2(width, height);
		// A VirtualScreen, when present, replaces the real screen size in the ratio.
		if (VirtualScreen.I != null)
		{
			screnSize = new Vector2(VirtualScreen.I.width, VirtualScreen.I.height);
		}
		
		float sceenRatio = screnSize.y / screnSize.x;
		// Screens at least 16/9 tall keep a fixed half-width of refSize×720/1280 and enlarge the
		// camera vertically. For example, refSize 6.4 on 1080×2340 gives half-width 3.6 and
		// half-height 7.8.
		if (sceenRatio >= standardPhoneNumberRatio)
		{
			Platform.HalfOfScreenWidth = refSize * 720f / 1280F;
			
			Platform.HalfOfScreenHeight = Platform.HalfOfScreenWidth * screnSize.y / screnSize.x;
			_camera.orthographicSize = Platform.HalfOfScreenHeight;
		}
		else
		{
			// Wider screens keep the original orthographic size and derive the half-width from it.
			Platform.HalfOfScreenHeight = refSize;
			
			Platform.HalfOfScreenWidth = Platform.HalfOfScreenHeight * screnSize.x / screnSize.y;
		}
	}

}
