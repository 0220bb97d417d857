/*
 * Carries no data of its own, so only the supplied callback decides resolution.
 */
using System;

namespace AppNotificationManager.Notifications
{
  public class AudioAlarmStartedNotification : Notification
  {
    public AudioAlarmStartedNotification(Func<Notification, bool> isIssueResolvedCallback)
      : base(isIssueResolvedCallback)
    {
    }
  }
}
