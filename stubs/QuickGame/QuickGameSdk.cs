// Stands in for the QuickGame SDK bridge (QuickGameSdk): Init marks the SDK started.
public static partial class QuickGameSdk
{
    public static bool Initialized { get; private set; }

    public static void Init()
    {
        Initialized = true;
    }
}
