// Stand-in for the AppsFlyer analytics service: prints the event and its values instead of sending them.
using System;
using System.Collections.Generic;
using System.Linq;

public static class AppsFlyer
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) =>
        Console.WriteLine("AppsFlyer " + eventName + ": " + string.Join(", ", eventValues.Select(v => v.Key + "=" + v.Value)));
}
