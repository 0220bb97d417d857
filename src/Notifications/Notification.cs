/*
 * Abstract base for notifications whose display settings are plain read-write properties, while a
 * callback fixed at construction decides whether the underlying issue is resolved; the callback
 * receives the notification itself, so it can read subclass data such as a folder path.
 */
using System;
using AppEventLog;

namespace AppNotificationManager.Notifications
{
  public abstract class Notification
  {
    private readonly Func<Notification, bool> isIssueResolvedCallback;
    private HyperlinkedLogEntry message;
    private bool queueDuplicateNotification;
    private NotificationCategory category;
    private TimeSpan displayInterval;

    protected Notification(Func<Notification, bool> isIssueResolvedCallback)
    {
      this.isIssueResolvedCallback = isIssueResolvedCallback;
    }

    public HyperlinkedLogEntry Message
    {
      get { return message; }
      set { message = value; }
    }

    public bool QueueDuplicateNotification
    {
      get { return queueDuplicateNotification; }
      set { queueDuplicateNotification = value; }
    }

    public NotificationCategory Category
    {
      get { return category; }
      set { category = value; }
    }

    public TimeSpan DisplayInterval
    {
      get { return displayInterval; }
      set { displayInterval = value; }
    }

    public bool IsIssueResolved()
    {
      // With no callback the issue counts as unresolved instead of throwing, so such a
      // notification never resolves by itself.
      if (isIssueResolvedCallback == null) return false;
      return isIssueResolvedCallback(this);
    }
  }
}
