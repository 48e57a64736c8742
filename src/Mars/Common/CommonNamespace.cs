namespace Mars.Common
{
    /// <summary>
    /// Holds the Mars.Common namespace that NetLib/ErrType.cs, NetLib/NetworkMgr.cs and
    /// MsgDesUtils.cs import; nothing of it is used.
    /// </summary>
    static class CommonNamespace
    {
    }
}
