/*
 * Adds nothing to UIEvent, so listeners tell it apart by its type alone.
 */
namespace WelbeVel.Events
{
    public class NotificationEvent : UIEvent
    {
    }
}
