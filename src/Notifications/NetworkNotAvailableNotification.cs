/*
 * Adds no state, so the callback given at construction is the only thing that decides resolution.
 */
using System;

namespace AppNotificationManager.Notifications
{
  public class NetworkNotAvailableNotification : Notification
  {
    public NetworkNotAvailableNotification(Func<Notification, bool> isIssueResolvedCallback)
      : base(isIssueResolvedCallback)
    {
    }
  }
}
