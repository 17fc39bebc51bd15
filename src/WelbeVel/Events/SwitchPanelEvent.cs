/*
 * BaseMenu shows the panel whose PanelID equals this event's ID and hides the rest.
 */
namespace WelbeVel.Events
{
    public class SwitchPanelEvent : UIEvent
    {
    }
}
