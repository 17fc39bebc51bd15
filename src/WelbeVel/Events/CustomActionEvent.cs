/*
 * Menu event addressed by ID that carries a MetaData parameter array.
 */
namespace WelbeVel.Events
{
    public class CustomActionEvent : UIEvent
    {
        public MetaData[] Parameters { get; set; }
    }
}
