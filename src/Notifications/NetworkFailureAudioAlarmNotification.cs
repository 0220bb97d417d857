/*
 * Holds no data of its own, so resolution rests entirely on the callback passed to the base.
 */
using System;

namespace AppNotificationManager.Notifications
{
  public class NetworkFailureAudioAlarmNotification : Notification
  {
    public NetworkFailureAudioAlarmNotification(Func<Notification, bool> isIssueResolvedCallback)
      : base(isIssueResolvedCallback)
    {
    }
  }
}
