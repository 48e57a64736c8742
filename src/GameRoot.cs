using UnityEngine;
using NetLib;

/// <summary>
/// The script root that GameRootBehaviour names. It sets the network and sound managers going,
/// reports the start-up on the loading dialog and hides the dialog once the bar is full.
/// </summary>
public class GameRoot
{
    GameRootBehaviour behaviour;
    float hideTime;

    public GameRoot(GameRootBehaviour behaviour)
    {
        this.behaviour = behaviour;
        LoadingDlg.I.ShowProgressText(true);

        NetworkMgr.I.Init();
        LoadingDlg.I.SetProgress(50, "50%");

        GSoundMgr.I.Init(GSoundMgr.I.DEF_SOUND_SOURCE_AMOUNT);
        LoadingDlg.I.SetProgress(100, "100%");

        // The fill tween takes half a second.
        hideTime = Time.time + 0.5f;
        behaviour.OnUpdateEvents += Update;
    }

    public void Update()
    {
        if (Time.time < hideTime)
            return;

        LoadingDlg.I.Hide();
        behaviour.OnUpdateEvents -= Update;
    }
}
