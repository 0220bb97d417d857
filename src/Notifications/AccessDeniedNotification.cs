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

    private string _aFolderPath;

    public string FolderPath
    {
      get { return _aFolderPath; }
      private set
      {
        _aFolderPath = value;
      }
    }


  }
}
