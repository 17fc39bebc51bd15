/*
 * Like CustomActionEvent, a UIEvent addressed by ID that carries a MetaData parameter array.
 */
namespace WelbeVel.Events
{
    public class SelectionValueEvent : UIEvent
    {
        public MetaData[] Parameters { get; set; }
    }
}
