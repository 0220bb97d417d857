/*
 * Holds a folder path that is fixed at construction by the private setter, while the callback
 * passed to the base class decides whether the issue is resolved.
 */
using System;

namespace AppNotificationManager.Notifications
{
  public class AccessDeniedNotification : Notification
  {

    public AccessDeniedNotification(string folderPath, Func<Notification, bool> isIssueResolvedCallback)
      : base(isIssueResolvedCallback)
    {
      FolderPath = folderPath;
    }

    private string _folderPath;

    public string FolderPath
    {
      get { return _folderPath; }
      private set
      {
        _folderPath = value;
      }
    }


  }
}
