using System;

/// <summary>
/// Wraps an exception with the state it happened in; state and inner stay readable as fields.
/// </summary>
public class ExceptionShell : Exception
{
    public string state;
    public Exception inner;

    public ExceptionShell(string state, Exception inner) : base(state, inner)
    {
        this.state = state;
        this.inner = inner;
    }
}
