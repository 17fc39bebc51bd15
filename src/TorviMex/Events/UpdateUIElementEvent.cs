/*
 * Data-less UI event that BaseMenu raises after each panel switch, heard by BaseUIElement
 * listeners.
 */
using UnityEngine;

namespace TorviMex.Events
{
    public class UpdateUIElementEvent : UIEvent
    {
        public UpdateUIElementEvent() { }
    }
}
