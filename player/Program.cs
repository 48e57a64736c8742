using System;

static class Program
{
    static int Main(string[] args)
    {
        Console.WriteLine("player: nothing to run yet");
        return 0;
    }
}
