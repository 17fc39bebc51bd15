/*
 * Adds nothing to UIEvent: only its type and ID reach listeners.
 */
namespace WelbeVel.Events
{
    public class SelectionEvent : UIEvent
    {
    }
}
