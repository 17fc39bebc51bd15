/*
 * Carries no data, not even an ID: listeners react to its type alone.
 */
using TorviMex.Events;

namespace WelbeVel.Events
{
    public class PlayLevelEvent : BaseEvent
    {
    }
}
