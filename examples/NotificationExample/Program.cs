/*
 * Drives the notification manager from a console. It prints each show and hide request and enables
 * the manager. It queues an always-on low-disk notification and waits for it to be shown, then
 * queues a twenty-second camera notification. Finally it closes each shown notification in turn,
 * as a host window would, until nothing more is shown within the timeout.
 */
using System;
using System.Collections.Concurrent;
using AppNotificationManager;
using AppNotificationManager.Notifications;

namespace NotificationExample
{
  public static class Program
  {
    /// <summary>
    /// Bounds every wait for a show request, so the closing loop stops after two quiet seconds.
    /// </summary>
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(2);

    public static void Main()
    {
      var shown = new BlockingCollection<Notification>();
      NotificationManager.ShowNotificationRequested += (sender, e) =>
      {
        // Only some notification types have a FolderPath property; it is read by reflection and
        // printed when present.
        var folderPath = e.Notification.GetType().GetProperty("FolderPath");
        Console.WriteLine("shown: " + e.Notification.GetType().Name +
                          (folderPath == null ? "" : " " + folderPath.GetValue(e.Notification)));
        shown.Add(e.Notification);
      };
      NotificationManager.HideCurrentNotificationRequested += (sender, e) => Console.WriteLine("hidden");
      NotificationManager.Enabled = true;

      NotificationManager.QueueNotification(new LowDiskSpaceNotification(null, "/var/recordings")
      {
        Category = NotificationCategory.AlwaysOnNotification
      });
      Notification notification;
      shown.TryTake(out notification, Timeout);
      NotificationManager.QueueNotification(new CameraFoundNotification(null)
      {
        Category = NotificationCategory.TwentySecondsNotification
      });

      //As the host's window does when it closes
      while (shown.TryTake(out notification, Timeout))
      {
        Console.WriteLine("closed: " + notification.GetType().Name);
        // Reports the close back to the manager, which may then show the next or a recalled
        // notification.
        NotificationManager.OnNotificationClosed();
      }
    }
  }
}
