/*
 * Collects the panels that announce themselves and shows one panel type at a time. Its handlers
 * are registered in OnEnable and removed in OnDisable; subscribe events grow the Panels list and
 * switch events pick a PanelType. After each switch it raises an update event for UI elements, and
 * a delayed call shows StartPanel after Start.
 */
using System.Collections.Generic;
using TorviMex.Events;
using UnityEngine;

namespace TorviMex.UI
{
    public class BaseMenu : MonoBehaviour
    {
        public PanelType StartPanel;
        public List<BasePanel> Panels = new List<BasePanel>();

        #region TESTING_ONLY
        private void Start()
        {
            // Waiting one second lets panels that raise their subscribe event from their own Start
            // be in Panels before the first switch.
            Invoke("TestSwitching", 1f);
        }

        private void TestSwitching()
        {
            SwitchPanel(StartPanel);
        }
        #endregion

        public virtual void OnEnable()
        {
            EventSystem.Instance.AddListener<BackButtonEvent>(onBackButton);
            EventSystem.Instance.AddListener<SubscribePanelEvent>(onSubscribePanel);
            EventSystem.Instance.AddListener<SwitchPanelEvent>(onSwitchPanel);
        }

        public virtual void OnDisable()
        {
            EventSystem.Instance.RemoveListener<BackButtonEvent>(onBackButton);
            EventSystem.Instance.RemoveListener<SubscribePanelEvent>(onSubscribePanel);
            EventSystem.Instance.RemoveListener<SwitchPanelEvent>(onSwitchPanel);
        }

        protected virtual void onBackButton(BackButtonEvent evt)
        {
            Debug.Log("Clicked on the Back Button!");
            Debug.Log("Event Type: " + evt.GetType());
        }

        protected virtual void onSubscribePanel(SubscribePanelEvent evt)
        {
            Debug.Log("Event Type: " + evt.GetType());
            Debug.Log("Panel: " + evt.Panel);

            Panels.Add(evt.Panel);
        }

        protected virtual void onSwitchPanel(SwitchPanelEvent evt)
        {
            SwitchPanel(evt.Panel.PanelType);
        }

        private void SwitchPanel(PanelType panelType)
        {
            // With no panels the switch returns before raising the update event.
            if (Panels == null || Panels.Count <= 0)
                return;

            foreach (var panel in Panels)
            {
                // Every listed panel is visited: matches are shown and all others hidden, so
                // several panels sharing a type are all shown.
                if (panel.PanelType == panelType)
                {
                    panel.Show();
                }
                else
                {
                    panel.Hide();
                }
            }

            // Raised after all Show and Hide calls, so listeners see the final panel state.
            EventSystem.Instance.Raise(new UpdateUIElementEvent());
        }
    }
}
