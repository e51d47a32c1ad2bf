// Stand-in for AdGyde's Unity analytics plug-in (AdgydeManager): the events are logged to standard output.
using System;

public class AdgydeManager
{
    public static AdgydeManager Instance = new AdgydeManager();

    public void LogEvent(string eventName) => Console.WriteLine("AdGyde: " + eventName);
}
