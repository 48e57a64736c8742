/*
 * Runs one persistent game object that other code reaches through I, which creates it on first
 * access. Init does one-time startup: the HTTPS certificate check, a fixed window size on Windows
 * players, the virtual screen and three SDK setups. StartBuyly configures Bugly crash reporting.
 * OnGUI forwards each GUI pass to subscribers of OnGUIEvents. LoadScene stores its arguments on
 * this surviving object across the scene switch.
 */
using UnityEngine;
using System;
using Mars.Core;
using System.Net;
using System.Net.Security;

public class GameMain : MonoBehaviour
{
	public event Action OnGUIEvents;

	private static GameMain instance;

	public static GameMain I
	{
		get
		{
			if (instance == null)
			{
				var obj = new GameObject("game_main");
				// A zero scale collapses this object and any children it gets to nothing on
				// screen.
				obj.transform.localScale = new Vector3(0,0,0);
				// Keeping the object across scene loads is what lets LoadSceneArgs outlive the
				// LoadScene call that sets it.
				DontDestroyOnLoad(obj);
				instance = obj.AddComponent<GameMain>();
				obj.AddComponent<iTweenRoot>();
			}
			return instance;
		}
	}

	public bool IsInit;
	public void Init()
	{
		// IsInit makes repeat calls return at once, so the SDKs and the certificate callback are
		// set up a single time.
		if (IsInit)
			return;
		IsInit = true;

		// Accepts a server certificate only when .NET reports no SSL policy errors for it.
		ServicePointManager.ServerCertificateValidationCallback = (obj, X509, chain, errors) => { return errors == SslPolicyErrors.None; };
		if (!Application.isEditor && Application.platform == RuntimePlatform.WindowsPlayer)
		{
			Screen.SetResolution(360, 640, false);
		}
		VirtualScreen.StartVirtualScreen();

		TapTapLoginSdk.Init();

		TapTapDBSdk.Init();

		QuickGameSdk.Init();
	}

	public void StartBuyly(string localVersion, string remoteVersion)
	{
		BuglyAgent.ConfigDebugMode(false);
		try
		{
			if (localVersion == remoteVersion)
			{
				BuglyAgent.ConfigDefault(null, localVersion, null, 0);
			}
			else
			{
				BuglyAgent.ConfigDefault(null, localVersion + "." + remoteVersion, null, 0);
			}
		}
		catch (Exception)
		{
			
		}
		// The app id from GlobalData is passed only on an iOS device; other platforms skip
		// InitWithAppId.
		if (!Application.isEditor && Application.platform == RuntimePlatform.IPhonePlayer)
		{
			BuglyAgent.InitWithAppId(Mars.Core.GlobalData.Query("bugly") as string);
		}

		BuglyAgent.EnableExceptionHandler();
	}

	void OnGUI()
	{
		if (OnGUIEvents != null)
		{
			OnGUIEvents();
		}
	}

	#region fps工具
	public void ShowFps()
	{
		var c = gameObject.GetComponent<HUDFPS>();
		if (c)
		{
			return;
		}
		gameObject.AddComponent<HUDFPS>();
	}

	public void HideFps()
	{
		var c = gameObject.GetComponent<HUDFPS>();
		if (!c)
		{
			return;
		}
		Destroy(c);
	}
	#endregion

	public Dbase LoadSceneArgs;
	public void LoadScene(string sceneName, Dbase args)
	{
		LoadSceneArgs = args;
		UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
	}
}
