/*
 * The menu listens on the shared EventSystem only while it is enabled, so it misses a
 * SubscribePanelEvent raised while it is disabled, and that panel is never switched. Panels are
 * never removed from the list, and a panel that subscribes twice gets Show or Hide twice on each
 * switch.
 */
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.Events;

namespace WelbeVel.UI
{
    /// <summary>
    /// Collects the panels that subscribe themselves and, on SwitchPanelEvent, shows the panel
    /// whose PanelID is the event's ID and hides the others.
    /// </summary>
    public class BaseMenu : MonoBehaviour
    {
        public List<BasePanel> Panels = new List<BasePanel>();

        protected void Start()
        {
        }

        public virtual void OnEnable()
        {
            EventSystem.Instance.AddListener<SubscribePanelEvent>(OnSubscribePanel);
            EventSystem.Instance.AddListener<SwitchPanelEvent>(OnSwitchPanel);
        }

        public virtual void OnDisable()
        {
            EventSystem.Instance.RemoveListener<SubscribePanelEvent>(OnSubscribePanel);
            EventSystem.Instance.RemoveListener<SwitchPanelEvent>(OnSwitchPanel);
        }

        protected virtual void OnSubscribePanel(SubscribePanelEvent evt)
        {
            Panels.Add(evt.Panel);
        }

        protected virtual void OnSwitchPanel(SwitchPanelEvent evt)
        {
            foreach (BasePanel panel in Panels)
            {
                // A switch to an ID that no panel has hides every panel, and two panels with the
                // same ID are both shown.
                if (panel.PanelID == evt.ID)
                {
                    panel.Show();
                }
                else
                {
                    panel.Hide();
                }
            }
        }
    }
}
