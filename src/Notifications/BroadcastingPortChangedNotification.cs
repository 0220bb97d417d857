/*
 * Adds no state, so whether it is resolved depends only on the callback passed to the base.
 */
using System;

namespace AppNotificationManager.Notifications
{
  public class BroadcastingPortChangedNotification : Notification
  {
    public BroadcastingPortChangedNotification(Func<Notification, bool> isIssueResolvedCallback)
      : base(isIssueResolvedCallback)
    {
    }
  }
}
