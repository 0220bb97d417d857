/*
 * Adds nothing to the base class, so the supplied callback decides whether it is resolved.
 */
using System;

namespace AppNotificationManager.Notifications
{
  public class IPAddressChangedNotification : Notification
  {
    public IPAddressChangedNotification(Func<Notification, bool> isIssueResolvedCallback)
      : base(isIssueResolvedCallback)
    {
    }
  }
}
