/*
 * Carries a direction, a step amount and a GoToEnd flag to the elements that share its ID.
 */
using WelbeVel.UI;

namespace WelbeVel.Events
{
    public class UpDownEvent : UIEvent
    {
        public UIUpDown Direction { get; set; }
        public float Steps { get; set; }
        public bool GoToEnd { get; set; }
    }
}
