using UnityEngine;

/// <summary>
/// The script root the host tests load: built with the behaviour, counts its updates.
/// </summary>
public class ScriptRoot
{
    public static ScriptRoot Last;
    public MonoBehaviour Behaviour;
    public int Updates;

    public ScriptRoot(MonoBehaviour behaviour)
    {
        Behaviour = behaviour;
        Last = this;
    }

    public void Update()
    {
        Updates++;
    }
}

public class ScriptPage
{
}

public class HomePage : ScriptPage
{
}
