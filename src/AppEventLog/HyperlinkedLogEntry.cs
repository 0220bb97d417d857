/*
 * Declares an empty public class with no state or behaviour.
 */
namespace AppEventLog
{
  public class HyperlinkedLogEntry
  {
  }
}
