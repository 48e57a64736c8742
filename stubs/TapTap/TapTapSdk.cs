// Stands in for the TapTap login and TapDB SDK bridges (TapTapLoginSdk, TapTapDBSdk): Init marks the SDK started.
public static partial class TapTapLoginSdk
{
    public static bool Initialized { get; private set; }

    public static void Init()
    {
        Initialized = true;
    }
}

public static partial class TapTapDBSdk
{
    public static bool Initialized { get; private set; }

    public static void Init()
    {
        Initialized = true;
    }
}
