using System;
using System.Collections;
using System.Linq;
using System.Threading;
using AppNotificationManager.Notifications;

namespace AppNotificationManager
{
  /// <summary>
  /// Shows one notification at a time on a background thread. Twenty-second ones go first and can
  /// pre-empt an always-on one, which is shown again after they close.
  /// </summary>
  public static class NotificationManager
  {
    private static object lockObj = new object();
    private static readonly Queue twentySecondsSingleNotifications = new Queue();
    /// <summary>
    /// Only the synchronized wrappers are used. Locking their SyncRoot also holds off Enqueue and
    /// Dequeue from other threads.
    /// </summary>
    private static readonly Queue twentySecondsNotifications = Queue.Synchronized(twentySecondsSingleNotifications);
    private static readonly Queue onScreenSingleNotifications = new Queue();
    private static readonly Queue onScreenNotifications = Queue.Synchronized(onScreenSingleNotifications);

    /// <summary>
    /// Auto-reset, so several Set calls before a wake collapse into one pass, and each pass shows
    /// at most one notification. Closing is what advances the queues.
    /// </summary>
    private static readonly AutoResetEvent resetEvent = new AutoResetEvent(false);
    private static bool enabled;
    private static Thread notificationThread;
    private static Notification currentNotification;
    /// <summary>
    /// Holds the always-on notification hidden for a pre-empting one, so it is shown again before
    /// other waiting always-on ones.
    /// </summary>
    private static bool shouldDisplayRecalledNotification;
    private static Notification recalledNotification;
    /// <summary>
    /// Read and written without lockObj; cleared only by OnNotificationClosed.
    /// </summary>
    private static bool notificationDisplaying;
    /// <summary>
    /// Occurs when a notification is about to show on the screen.
    /// </summary>
    public static event EventHandler<ShowNotificationRequestedEventArgs> ShowNotificationRequested;

    public static event EventHandler HideCurrentNotificationRequested;

    private static void OnShowNotificationRequested(ShowNotificationRequestedEventArgs e)
    {
      if (ShowNotificationRequested != null)
        ShowNotificationRequested(null, e);
    }

    private static void OnHideCurrentNotificationRequested()
    {
      if (HideCurrentNotificationRequested != null)
        HideCurrentNotificationRequested(null, EventArgs.Empty);
    }

    /// <summary>
    /// Gets or sets whether notifications should be displayed.
    /// </summary>
    public static bool Enabled
    {
      get { return enabled; }
      set
      {
        enabled = value;
        // Setting false leaves the thread running but skipping display. Setting true again signals
        // it so waiting notifications are picked up.
        if (value)
        {
          if (notificationThread == null)
          {
            notificationThread = new Thread(NotificationThreadMethod);
            notificationThread.Start();
            // Background, so the endless loop does not keep the process alive.
            notificationThread.IsBackground = true;
          }
          else
            resetEvent.Set();
        }
      }
    }

    public static bool QueueNotification(Notification notification)
    {
      // Checked before the null check, so while disabled even null returns false.
      if (Enabled == false) return false;
      if (notification == null) throw new ArgumentNullException("notification");
      // Unless duplicates are allowed, a type already shown or waiting in the same category is
      // refused.
      if (notification.QueueDuplicateNotification == false)
        if (IsNotificationOfTypeAlreadyQueued(notification.GetType(), notification.Category)) return false;

      // None goes into no queue but still returns true.
      switch (notification.Category)
      {
        case NotificationCategory.TwentySecondsNotification:
          twentySecondsNotifications.Enqueue(notification);
          break;

        case NotificationCategory.AlwaysOnNotification:
          onScreenNotifications.Enqueue(notification);
          break;
      }

      // An always-on notification arriving while one is shown can only displace an audio alarm, so
      // only then is the thread woken. Otherwise it waits for the close.
      if (!notificationDisplaying || notification.Category == NotificationCategory.TwentySecondsNotification)
        resetEvent.Set();
      else //Special case for "audio alarm started" notification
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(lockObj, ref lockTaken);
          if (currentNotification != null &&
              currentNotification.GetType() == typeof(AudioAlarmStartedNotification))
          {
            resetEvent.Set();
          }
        }
        finally
        {
          if (lockTaken) Monitor.Exit(lockObj);
        }
      }
      return true;
    }

    /// <summary>
    /// Leaves the shown and the recalled notification in place.
    /// </summary>
    public static void Clear()
    {
      twentySecondsNotifications.Clear();
      onScreenNotifications.Clear();
    }

    public static void OnNotificationClosed()
    {
      bool lockTaken = false;
      try
      {
        Monitor.Enter(lockObj, ref lockTaken);
        // Cleared under the lock the thread reads it with. The Set then lets the next queued or
        // recalled notification show.
        currentNotification = null;
      }
      finally
      {
        if (lockTaken) Monitor.Exit(lockObj);
      }
      notificationDisplaying = false;
      resetEvent.Set();
    }

    /// <summary>
    /// Types must match exactly, so a subclass is not a duplicate of its base type.
    /// </summary>
    private static bool IsNotificationOfTypeAlreadyQueued(Type type, NotificationCategory category)
    {
      //Check if notification is already being displayed
      switch (category)
      {
        case NotificationCategory.None:
          return false;

        case NotificationCategory.TwentySecondsNotification:

          bool lockTaken = false;
          try
          {
            Monitor.Enter(lockObj, ref lockTaken);
            if (currentNotification != null && currentNotification.GetType() == type &&
                currentNotification.Category != NotificationCategory.AlwaysOnNotification)
              return true;
          }
          finally
          {
            if (lockTaken) Monitor.Exit(lockObj);
          }

          bool lockTaken2 = false;
          try
          {
            // Keeps the queue from changing while it is enumerated.
            Monitor.Enter(twentySecondsNotifications.SyncRoot, ref lockTaken2);
            return twentySecondsNotifications.Cast<Notification>().Any(k => k.GetType() == type &&
                                                                            k.Category !=
                                                                            NotificationCategory.AlwaysOnNotification);
          }
          finally
          {
            if (lockTaken2) Monitor.Exit(twentySecondsNotifications.SyncRoot);
          }

        case NotificationCategory.AlwaysOnNotification:

          bool lockTaken3 = false;
          try
          {
            Monitor.Enter(lockObj, ref lockTaken3);
            if (currentNotification != null && currentNotification.GetType() == type &&
                currentNotification.Category != NotificationCategory.TwentySecondsNotification)
              return true;
          }
          finally
          {
            if (lockTaken3) Monitor.Exit(lockObj);
          }

          bool lockTaken4 = false;
          try
          {
            Monitor.Enter(onScreenNotifications.SyncRoot, ref lockTaken4);
            return onScreenNotifications.Cast<Notification>().Any(
                k => k.GetType() == type && k.Category != NotificationCategory.TwentySecondsNotification);
          }
          finally
          {
            if (lockTaken4) Monitor.Exit(onScreenNotifications.SyncRoot);
          }

        default:
          throw new ArgumentOutOfRangeException(@"category");
      }
    }

    /// <summary>
    /// Wakes consumed while disabled are dropped, which is why enabling signals again.
    /// </summary>
    private static void NotificationThreadMethod()
    {
      while (true)
      {
        resetEvent.WaitOne();

        if (Enabled)
          DisplayNotification();
      }
    }

    /// <summary>
    /// The method first picks up notifications one by one from the 20-second notification queue and then (after the queue is empty)
    /// from the on-screen notification queue.
    /// </summary>
    /// <returns>True if a notification has been found and sent for displaying; otherwise false.</returns>
    private static bool DisplayNotification()
    {
      //Check if a notification is currently being displayed
      Notification taskToDisplay = null;
      bool lockTaken = false;
      try
      {
        Monitor.Enter(lockObj, ref lockTaken);
        if (currentNotification != null)
        {
          if (currentNotification.Category == NotificationCategory.TwentySecondsNotification)
            return false; //If a notification with the 20-second window is already being displayed, then displaying another one should be allowed to end

          if (currentNotification.Category == NotificationCategory.AlwaysOnNotification)
          {
            // Pre-empts for any waiting twenty-second notification, or, over an audio alarm, for
            // any waiting always-on one.
            if (twentySecondsNotifications.Count > 0 ||
                currentNotification.GetType() == typeof(AudioAlarmStartedNotification) && onScreenNotifications.Count > 0)
            {
              shouldDisplayRecalledNotification = true;
              recalledNotification = currentNotification;
              // Raised with lockObj held on this thread, so a handler must not wait on another
              // thread that needs that lock.
              OnHideCurrentNotificationRequested();

              if (twentySecondsNotifications.Count > 0)
                taskToDisplay = (Notification)twentySecondsNotifications.Dequeue();
              else if (onScreenNotifications.Count > 0)
              {
                taskToDisplay = (Notification)onScreenNotifications.Dequeue();
              }
            }
            else
              return false; //An always-on notification stays on the screen until it is closed or pre-empted
          }
        }
      }
      finally
      {
        if (lockTaken) Monitor.Exit(lockObj);
      }

      // Resolved notifications are dropped, including one dequeued above. The recalled one can
      // come back this way.
      do
      {
        if (taskToDisplay == null || taskToDisplay.IsIssueResolved()) // this part should eventually be executed...
          taskToDisplay = GetNextTaskToDisplay();
      }
      while (taskToDisplay != null && taskToDisplay.IsIssueResolved());

      // Sometimes the notification thread runs before the main thread, so that makes a false alarm of a notification being queued while another notification is being displayed - really annoying.
      if (taskToDisplay == null)
        return false;

      // Set before the show event so a handler that closes at once leaves it false.
      notificationDisplaying = true;
      bool lockTaken2 = false;
      try
      {
        Monitor.Enter(lockObj, ref lockTaken2);
        currentNotification = taskToDisplay;
      }
      finally
      {
        if (lockTaken2) Monitor.Exit(lockObj);
      }
      // Raised after currentNotification is set, so a handler calling OnNotificationClosed clears
      // this notification.
      OnShowNotificationRequested(new ShowNotificationRequestedEventArgs(taskToDisplay));
      return true;
    }

    /// <summary>
    /// Order: the twenty-second queue, then the recalled notification, then the always-on queue.
    /// </summary>
    private static Notification GetNextTaskToDisplay()
    {
      if (twentySecondsNotifications.Count > 0)
      {
        return (Notification)twentySecondsNotifications.Dequeue();
      }

      if (shouldDisplayRecalledNotification)
      {
        shouldDisplayRecalledNotification = false;
        return recalledNotification;
      }

      if (onScreenNotifications.Count > 0)
        return (Notification)onScreenNotifications.Dequeue();

      return null;
    }
  }
}
