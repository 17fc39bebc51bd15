/*
 * Root type of every event the event system dispatches; carries no data.
 */
using UnityEngine;

namespace TorviMex.Events
{
    public class BaseEvent
    {
        public BaseEvent()
        {

        }
    }
}
