/*
 * A UIEvent that carries one float, NewValue, to the elements that share its ID.
 */
namespace WelbeVel.Events
{
    public class UpDownValueEvent : UIEvent
    {
        public float NewValue { get; set; }
    }
}
