/*
 * Holds no data of its own, so the supplied callback alone decides resolution.
 */
using System;

namespace AppNotificationManager.Notifications
{
  public class CameraFoundNotification : Notification
  {
    public CameraFoundNotification(Func<Notification, bool> isIssueResolvedCallback)
      : base(isIssueResolvedCallback)
    {
    }
  }
}
