/*
 * Provides one loading screen, created on first access from the launcherdlg asset bundle and then
 * reused. Awake looks up its parts through OutletInfosBehaviour, fits them to the safe area,
 * freezes the child CyclicScroll components and shows the warning panel unless Platform reports an
 * oversea version. Callers then show or hide it, feed percent progress, toggle the progress bar
 * and start or stop the scrolling children.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;



public class LoadingDlg : MonoBehaviour
{
    static LoadingDlg instance = null;


    public static LoadingDlg I
    {
        get
        {
            if(instance == null)
            {
                AssetBundle assetBundle = AssetBundle.LoadFromFile(GFile.GetAssetBundlePath("launcherdlg"));
                GameObject temp = assetBundle.LoadAsset("launcherdlg") as GameObject;
                temp = Instantiate(temp);
                // Unload(false) releases the bundle but keeps the instantiated object and the
                // assets already loaded from it.
                assetBundle.Unload(false);
                instance = temp.GetComponent<LoadingDlg>();
                instance.RefreshProgressStatus();
            }
            return instance;
        }
    }

    Text ProgText;
    Image Prog;
    RectTransform warning;
    bool IsMovable;
    /// <summary>
    /// Static, so a visibility set while no instance exists is applied when the getter creates one.
    /// </summary>
    static bool ShowProg;

    void Awake()
    {
        OutletInfosBehaviour ctrl = GetComponent<OutletInfosBehaviour>();
        ctrl.Bind();
        ProgText = ctrl.Get("ProgText") as Text;
        Prog = ctrl.Get("Prog") as Image;
        warning = ctrl.Get("WarningPanel") as RectTransform;

        var safeArea  = ctrl.Get("SA") as RectTransform;
        NativeUiOperator.ShowInSafeArea(safeArea, 0);

        if (IsMovable == false)
        {
            // Passing false skips the early return in StopMovable, which would otherwise always
            // fire because IsMovable starts false.
            StopMovable(false);
        }

        warning.gameObject.SetActive(!Platform.IsOverseaVersion());
    }
   
    public void ShowWarnText (bool isShow) {
        warning.gameObject.SetActive(isShow);
    }

    public void Show(Transform parent, string name)
    {
        this.gameObject.name = name;
        this.gameObject.SetActive(true);
        if (this.transform.parent != parent)
            this.transform.SetParent(parent, false);
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void ShowProgressText(bool actived)
    {
        ShowProg = actived;

        RefreshProgressStatus();
    }

    public void SetProgress(float prog, string progText)
    {
        // Kills any running fill tween so it does not compete with the new one; prog is a percent,
        // so 50 tweens the fill to 0.5 over half a second.
        Prog.DOKill();
        Prog.DOFillAmount(prog / 100f, 0.5f);
        ProgText.text = progText;
    }

    void RefreshProgressStatus()
    {
        // Toggles the bar's parent, so the whole progress group is shown or hidden together.
        Prog.transform.parent.gameObject.SetActive(ShowProg);
    }

    public void ResumeMovable()
    {
        if (IsMovable)
            return;

        IsMovable = true;
        var csl = base.GetComponentsInChildren<CyclicScroll>();
        foreach (var item in csl)
        {
            if (item == null)
                continue;
            item.IsMovable = true;
        }
    }

    public void StopMovable(bool check = true)
    {
        if (check && !IsMovable)
            return;
        IsMovable = false;
        var csl = base.GetComponentsInChildren<CyclicScroll>();
        foreach (var item in csl)
        {
            if (item == null)
                continue;
            item.IsMovable = false;
        }
    }
}
