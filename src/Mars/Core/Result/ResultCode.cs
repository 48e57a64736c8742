namespace Mars.Core.Result
{
    /// <summary>
    /// The outcome of an operation that reports back through a callback.
    /// </summary>
    public enum ResultCode
    {
        Success,
        Failure,
    }
}
