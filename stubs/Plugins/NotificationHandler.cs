// Stand-in for the push-notification plug-in: registers with no service, only records the calls.
using System.Collections.Generic;

public static class NotificationHandler
{
    public static readonly List<string> Registrations = new List<string>();

    public static void Register(string appId)
    {
        Registrations.Add(appId);
    }

    public static void ResetNotificationPrefs()
    {
    }
}
