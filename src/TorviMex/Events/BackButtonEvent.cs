/*
 * Data-less UI event type that BaseMenu listens for as a back-button press.
 */
using UnityEngine;

namespace TorviMex.Events
{
    public class BackButtonEvent : UIEvent
    {
        public BackButtonEvent()
        { }
    }
}
