using TorviMex.Events;

namespace WelbeVel.Events
{
    /// <summary>
    /// The menus' event bus: TorviMex's bus with a generic Raise.
    /// </summary>
    public class EventSystem : TorviMex.Events.EventSystem
    {
        private static EventSystem instance;

        public static new EventSystem Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new EventSystem();
                }
                return instance;
            }
        }

        public void Raise<T>(T e) where T : BaseEvent
        {
            base.Raise(e);
        }
    }
}
