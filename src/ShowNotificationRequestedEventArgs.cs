using System;
using AppNotificationManager.Notifications;

namespace AppNotificationManager
{
  /// <summary>
  /// Holds data for the <see cref="NotificationManager.ShowNotificationRequested"/> event.
  /// </summary>
  public class ShowNotificationRequestedEventArgs : EventArgs
  {
    public ShowNotificationRequestedEventArgs(Notification notification)
    {
      Notification = notification;
    }

    /// <summary>
    /// Set only by the constructor, so handlers cannot swap it; null is stored as given.
    /// </summary>
    public Notification Notification { get; private set; }
  }
}
