using TorviMex.Events;

namespace WelbeVel.Events
{
    /// <summary>
    /// A menu event addressed by ID to the elements that carry the same ID.
    /// </summary>
    public class UIEvent : BaseEvent
    {
        public int ID { get; set; }
    }
}
