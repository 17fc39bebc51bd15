/*
 * Adds nothing to UIEvent: listeners act on its type and ID alone.
 */
namespace WelbeVel.Events
{
    public class ToggleStateEvent : UIEvent
    {
    }
}
