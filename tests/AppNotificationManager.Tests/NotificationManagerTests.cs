/*
 * Tests the static NotificationManager only through its two events. Each show or hide request is
 * pushed into a blocking collection, and tests pull the requests out in order with timeouts.
 * Because the manager is static, the constructor resets the shared state before subscribing, and
 * Dispose unsubscribes so handlers do not pile up across test instances. The cases cover enabling,
 * null input, one-at-a-time order, duplicate refusal, preemption and recall, clearing, resolved
 * notifications and closing from inside a show handler.
 */
using System;
using System.Collections.Concurrent;
using AppNotificationManager.Notifications;
using Xunit;

namespace AppNotificationManager.Tests
{
  public class NotificationManagerTests : IDisposable
  {
    private const NotificationCategory TwentySeconds = NotificationCategory.TwentySecondsNotification;
    private const NotificationCategory AlwaysOn = NotificationCategory.AlwaysOnNotification;
    /// <summary>
    /// Holds shown notifications and the string "hidden" for hide requests, so a single ordered
    /// sequence records both kinds.
    /// </summary>
    private readonly BlockingCollection<object> events = new BlockingCollection<object>();

    public NotificationManagerTests()
    {
      NotificationManager.Enabled = true;
      NotificationManager.Clear();
      // Closes whatever an earlier test left shown so the next queued notification can appear at
      // once; subscribing only afterwards keeps any requests raised by this reset out of events.
      NotificationManager.OnNotificationClosed();
      NotificationManager.ShowNotificationRequested += OnShow;
      NotificationManager.HideCurrentNotificationRequested += OnHide;
    }

    public void Dispose()
    {
      NotificationManager.ShowNotificationRequested -= OnShow;
      NotificationManager.HideCurrentNotificationRequested -= OnHide;
    }

    private void OnShow(object sender, ShowNotificationRequestedEventArgs e)
    {
      events.Add(e.Notification);
    }

    private void OnHide(object sender, EventArgs e)
    {
      events.Add("hidden");
    }

    private object Next()
    {
      object item;
      // Blocks up to five seconds for the next request and fails the test if none comes.
      Assert.True(events.TryTake(out item, TimeSpan.FromSeconds(5)), "no notification event");
      return item;
    }

    private void AssertNothingMore()
    {
      object item;
      // Absence can only be shown by waiting, so this passes when nothing arrives within 300 ms; a
      // request arriving later would go unnoticed.
      Assert.False(events.TryTake(out item, TimeSpan.FromMilliseconds(300)), "unexpected " + item);
    }

    /// <summary>
    /// Sets the category on the same instance and returns it, so Assert.Same can match it against
    /// what is shown.
    /// </summary>
    private static T In<T>(T notification, NotificationCategory category) where T : Notification
    {
      notification.Category = category;
      return notification;
    }

    [Fact]
    public void EnabledDecidesWhetherNotificationsAreQueued()
    {
      NotificationManager.Enabled = false;
      // While disabled, queueing is refused with false and raises no request.
      Assert.False(NotificationManager.QueueNotification(In(new CameraFoundNotification(null), TwentySeconds)));
      AssertNothingMore();

      NotificationManager.Enabled = true;
      var notification = In(new CameraFoundNotification(null), TwentySeconds);
      Assert.True(NotificationManager.QueueNotification(notification));
      Assert.Same(notification, Next());
      NotificationManager.OnNotificationClosed();
    }

    [Fact]
    public void QueueingNullThrows()
    {
      Assert.Throws<ArgumentNullException>(() => NotificationManager.QueueNotification(null));
    }

    [Fact]
    public void TwentySecondNotificationsAreShownOneAtATimeInOrder()
    {
      var first = In(new CameraFoundNotification(null), TwentySeconds);
      var second = In(new IPAddressChangedNotification(null), TwentySeconds);
      NotificationManager.QueueNotification(first);
      NotificationManager.QueueNotification(second);

      Assert.Same(first, Next());
      // The second notification waits while the first is shown; only the close releases it.
      AssertNothingMore();
      NotificationManager.OnNotificationClosed();
      Assert.Same(second, Next());
      NotificationManager.OnNotificationClosed();
      AssertNothingMore();
    }

    [Fact]
    public void DuplicatesOfATypeAreRefusedUnlessAllowed()
    {
      var shown = In(new CameraFoundNotification(null), TwentySeconds);
      var waiting = In(new IPAddressChangedNotification(null), TwentySeconds);
      var allowed = In(new CameraFoundNotification(null), TwentySeconds);
      allowed.QueueDuplicateNotification = true;

      NotificationManager.QueueNotification(shown);
      Assert.Same(shown, Next());
      // A second notification of a type that is already shown is refused.
      Assert.False(NotificationManager.QueueNotification(In(new CameraFoundNotification(null), TwentySeconds)));
      Assert.True(NotificationManager.QueueNotification(waiting));
      // A duplicate is also refused when its type is only waiting in the queue.
      Assert.False(NotificationManager.QueueNotification(In(new IPAddressChangedNotification(null), TwentySeconds)));
      // QueueDuplicateNotification lets this camera notification in even though one of its type is
      // shown.
      Assert.True(NotificationManager.QueueNotification(allowed));

      NotificationManager.OnNotificationClosed();
      Assert.Same(waiting, Next());
      NotificationManager.OnNotificationClosed();
      Assert.Same(allowed, Next());
      NotificationManager.OnNotificationClosed();
    }

    [Fact]
    public void TwentySecondNotificationPreemptsAndRecallsAlwaysOnOne()
    {
      AssertHiddenForAndRecalled(In(new LowDiskSpaceNotification(null, "C:\\"), AlwaysOn),
                                 In(new CameraFoundNotification(null), TwentySeconds));
    }

    [Fact]
    public void AudioAlarmYieldsToAnotherAlwaysOnNotification()
    {
      // An audio alarm is hidden by a later always-on notification, whereas in
      // ReenablingLeavesTheShownAlwaysOnNotification a low-disk one keeps its place.
      AssertHiddenForAndRecalled(In(new AudioAlarmStartedNotification(null), AlwaysOn),
                                 In(new NetworkNotAvailableNotification(null), AlwaysOn));
    }

    /// <summary>
    /// Queueing next while shown is up must raise a hide request, then next's show. Closing next
    /// re-shows the hidden notification, and closing that leaves nothing pending.
    /// </summary>
    private void AssertHiddenForAndRecalled(Notification shown, Notification next)
    {
      NotificationManager.QueueNotification(shown);
      Assert.Same(shown, Next());
      NotificationManager.QueueNotification(next);
      Assert.Equal("hidden", Next());
      Assert.Same(next, Next());
      NotificationManager.OnNotificationClosed();
      Assert.Same(shown, Next());
      NotificationManager.OnNotificationClosed();
      AssertNothingMore();
    }

    [Fact]
    public void ClearDropsWaitingNotifications()
    {
      var shown = In(new CameraFoundNotification(null), TwentySeconds);
      NotificationManager.QueueNotification(shown);
      Assert.Same(shown, Next());
      NotificationManager.QueueNotification(In(new IPAddressChangedNotification(null), TwentySeconds));

      NotificationManager.Clear();
      // Clear has dropped the waiting IP notification, so closing the shown one brings nothing
      // further.
      NotificationManager.OnNotificationClosed();
      AssertNothingMore();
    }

    [Fact]
    public void ResolvedNotificationIsPassedOver()
    {
      // The camera notification's predicate returns true, which makes it count as resolved. It is
      // never shown, and the unresolved one is the first request.
      var unresolved = In(new IPAddressChangedNotification(n => false), TwentySeconds);
      NotificationManager.QueueNotification(In(new CameraFoundNotification(n => true), TwentySeconds));
      NotificationManager.QueueNotification(unresolved);

      Assert.Same(unresolved, Next());
      NotificationManager.OnNotificationClosed();
    }

    [Fact]
    public void ReenablingLeavesTheShownAlwaysOnNotification()
    {
      var shown = In(new LowDiskSpaceNotification(null, "C:\\"), AlwaysOn);
      var waiting = In(new NetworkNotAvailableNotification(null), AlwaysOn);
      NotificationManager.QueueNotification(shown);
      Assert.Same(shown, Next());
      NotificationManager.QueueNotification(waiting);

      // Setting Enabled to true when it already is raises no hide or show; the waiting
      // notification stays queued until the close.
      NotificationManager.Enabled = true;
      AssertNothingMore();
      NotificationManager.OnNotificationClosed();
      Assert.Same(waiting, Next());
      NotificationManager.OnNotificationClosed();
    }

    [Fact]
    public void NotificationClosedByTheShowHandlerLetsTheNextBeShown()
    {
      // Closes during the show request itself. OnShow was subscribed first, so the notification is
      // recorded before the close runs.
      EventHandler<ShowNotificationRequestedEventArgs> closeAtOnce = (sender, e) => NotificationManager.OnNotificationClosed();
      NotificationManager.ShowNotificationRequested += closeAtOnce;
      var first = In(new CameraFoundNotification(null), TwentySeconds);
      var second = In(new IPAddressChangedNotification(null), TwentySeconds);

      NotificationManager.QueueNotification(first);
      Assert.Same(first, Next());
      NotificationManager.QueueNotification(second);
      // Because the close happened inside the handler, the second notification is shown as soon as
      // it is queued.
      Assert.Same(second, Next());
      // The event is static, so this handler would otherwise keep closing notifications in later
      // tests.
      NotificationManager.ShowNotificationRequested -= closeAtOnce;
    }
  }
}
