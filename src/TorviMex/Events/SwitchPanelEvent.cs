/*
 * UI event carrying a panel; BaseMenu shows every listed panel sharing that panel's PanelType.
 */
using UnityEngine;
using TorviMex.UI;

namespace TorviMex.Events
{
    public class SwitchPanelEvent : UIEvent
    {
        private BasePanel panel;

        public BasePanel Panel
        {
            set
            {
                panel = value;
            }

            get
            {
                return panel;
            }
        }
        public SwitchPanelEvent() { }
    }
}
