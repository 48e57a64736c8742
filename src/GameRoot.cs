using UnityEngine;
using NetLib;

/// <summary>
/// The script root that GameRootBehaviour names. Frame by frame it sets the network and sound
/// managers going, reports the progress on the loading dialog and hides the dialog once the bar
/// is full.
/// </summary>
public class GameRoot
{
    GameRootBehaviour behaviour;
    int step;
    float hideTime;

    public GameRoot(GameRootBehaviour behaviour)
    {
        this.behaviour = behaviour;
        LoadingDlg.I.ShowProgressText(true);
        behaviour.OnUpdateEvents += Update;
    }

    public void Update()
    {
        switch (step++)
        {
            case 0:
                NetworkMgr.I.Init();
                LoadingDlg.I.SetProgress(50, "50%");
                break;
            case 1:
                GSoundMgr.I.Init(GSoundMgr.I.DEF_SOUND_SOURCE_AMOUNT);
                LoadingDlg.I.SetProgress(100, "100%");
                // The fill tween takes half a second.
                hideTime = Time.time + 0.5f;
                break;
            default:
                if (Time.time < hideTime)
                    return;
                LoadingDlg.I.Hide();
                behaviour.OnUpdateEvents -= Update;
                break;
        }
    }
}
