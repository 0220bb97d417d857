/*
 * Adds no fields, so the callback given to the base class alone decides whether it is resolved.
 */
using System;

namespace AppNotificationManager.Notifications
{
  public class AudioServiceStoppedNotification : Notification
  {
    public AudioServiceStoppedNotification(Func<Notification, bool> isIssueResolvedCallback)
      : base(isIssueResolvedCallback)
    {
    }
  }
}
