/*
 * Carries a panel to BaseMenu, whose listener adds it to its Panels list.
 */
using TorviMex.Events;
using WelbeVel.UI;

namespace WelbeVel.Events
{
    public class SubscribePanelEvent : BaseEvent
    {
        public BasePanel Panel { get; set; }
    }
}
