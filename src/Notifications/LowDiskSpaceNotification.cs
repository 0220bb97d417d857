/*
 * Holds a folder path that is set once by the private setter; unlike the access-denied
 * notification, its constructor takes the callback before the path.
 */
using System;

namespace AppNotificationManager.Notifications
{
  public class LowDiskSpaceNotification : Notification
  {
    public LowDiskSpaceNotification(Func<Notification, bool> isIssueResolvedCallback, string folderPath)
      : base(isIssueResolvedCallback)
    {
      FolderPath = folderPath;
    }

    private string _FolderPath;

    public string FolderPath
    {
      get { return _FolderPath; }
      private set
      {
        _FolderPath = value;
      }
    }
  }
}
