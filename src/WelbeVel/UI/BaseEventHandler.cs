/*
 * Ties a UI element to one kind of UI event. OnEnable subscribes to the event types that match the
 * serialized action, and OnDisable removes them again. Each handler sets isEnabled through
 * CheckIsEnabled, which yields true only when the handler's action kind equals the configured
 * action and the inherited CheckID accepts the element's id against the event's ID. Every received
 * event of a subscribed type overwrites isEnabled, so the flag reflects the latest such event
 * rather than accumulating.
 */
using UnityEngine;
using WelbeVel.Events;

namespace WelbeVel.UI
{
    public class BaseEventHandler : BaseUIElement, IUIAction
    {

        /// <summary>
        /// Chooses which event types OnEnable subscribes to; None leaves the element with no
        /// listeners.
        /// </summary>
        [SerializeField, HideInInspector]
        private UIAction action;

        /// <summary>
        /// Passed to CheckID together with each incoming event's ID.
        /// </summary>
        [SerializeField, HideInInspector]
        private int id;
        /// <summary>
        /// Written by every handler: true after an event that passes CheckIsEnabled, false whenever
        /// it does not.
        /// </summary>
        [SerializeField, HideInInspector]
        private bool isEnabled;

        public UIAction Action
        {
            get { return action; }
            set { action = value; }
        }

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        /// <summary>
        /// Listeners follow the value of action at enable time. OnDisable removes them by the
        /// action value it sees then, so it undoes this registration only if action is unchanged in
        /// between.
        /// </summary>
        protected virtual void OnEnable()
        {

            if (action == UIAction.None)
            {
                return;
            }

            switch (action)
            {
                case UIAction.CustomAction:
                    EventSystem.Instance.AddListener<CustomActionEvent>(OnCustomActionEvent);
                    break;

                case UIAction.Notification:
                    EventSystem.Instance.AddListener<NotificationEvent>(OnNotificationEvent);
                    break;

                // Selection and UpDown each listen to two events, the action event and its
                // value-change event, and both feed the same isEnabled check.
                case UIAction.Selection:
                    EventSystem.Instance.AddListener<SelectionEvent>(OnSelectionEvent);
                    EventSystem.Instance.AddListener<SelectionValueEvent>(OnChangeSelectionEvent);
                    break;

                case UIAction.SwitchPanel:
                    EventSystem.Instance.AddListener<SwitchPanelEvent>(OnSwitchPanelEvent);
                    break;
                case UIAction.ToggleState:
                    EventSystem.Instance.AddListener<ToggleStateEvent>(OnToggleState);
                    break;
                case UIAction.UpDown:
                    EventSystem.Instance.AddListener<UpDownEvent>(OnUpdownEvent);
                    EventSystem.Instance.AddListener<UpDownValueEvent>(OnChangeUpdownValue);
                    break;
            }
        }

        protected virtual void OnDisable()
        {

            if (action == UIAction.None)
            {
                return;
            }

            switch (action)
            {
                case UIAction.CustomAction:
                    EventSystem.Instance.RemoveListener<CustomActionEvent>(OnCustomActionEvent);
                    break;

                case UIAction.Notification:
                    EventSystem.Instance.RemoveListener<NotificationEvent>(OnNotificationEvent);
                    break;

                case UIAction.Selection:
                    EventSystem.Instance.RemoveListener<SelectionEvent>(OnSelectionEvent);
                    EventSystem.Instance.RemoveListener<SelectionValueEvent>(OnChangeSelectionEvent);
                    break;

                case UIAction.SwitchPanel:
                    EventSystem.Instance.RemoveListener<SwitchPanelEvent>(OnSwitchPanelEvent);
                    break;
                case UIAction.ToggleState:
                    EventSystem.Instance.RemoveListener<ToggleStateEvent>(OnToggleState);
                    break;
                case UIAction.UpDown:
                    EventSystem.Instance.RemoveListener<UpDownEvent>(OnUpdownEvent);
                    EventSystem.Instance.RemoveListener<UpDownValueEvent>(OnChangeUpdownValue);
                    break;
            }
        }

        /// <summary>
        /// While action is unchanged since OnEnable, the action argument here always matches, so
        /// the result comes down to CheckID(id, evt.ID).
        /// </summary>
        protected virtual void OnSelectionEvent(SelectionEvent evt)
        {
            isEnabled = CheckIsEnabled(UIAction.Selection, evt.ID);
        }

        protected virtual void OnChangeSelectionEvent(SelectionValueEvent evt)
        {
            isEnabled = CheckIsEnabled(UIAction.Selection, evt.ID);
        }

        protected virtual void OnSwitchPanelEvent(SwitchPanelEvent evt)
        {
            isEnabled = CheckIsEnabled(UIAction.SwitchPanel, evt.ID);
        }

        protected virtual void OnUpdownEvent(UpDownEvent evt)
        {
            isEnabled = CheckIsEnabled(UIAction.UpDown, evt.ID);
        }

        protected virtual void OnChangeUpdownValue(UpDownValueEvent evt)
        {
            isEnabled = CheckIsEnabled(UIAction.UpDown, evt.ID);
        }

        protected virtual void OnCustomActionEvent(CustomActionEvent evt)
        {
            isEnabled = CheckIsEnabled(UIAction.CustomAction, evt.ID);
        }

        protected virtual void OnNotificationEvent(NotificationEvent evt)
        {
            isEnabled = CheckIsEnabled(UIAction.Notification, evt.ID);
        }

        protected virtual void OnToggleState(ToggleStateEvent evt)
        {
            isEnabled = CheckIsEnabled(UIAction.ToggleState, evt.ID);
        }

        /// <summary>
        /// Example: with action Selection and id 3, a SelectionEvent with ID 3 gives CheckID(3, 3).
        /// The same call on an element whose action is UpDown returns false without calling
        /// CheckID, because the &amp;&amp; short-circuits.
        /// </summary>
        protected bool CheckIsEnabled(UIAction uiAction, int evtID)
        {

            bool state = false;

            if (action == uiAction && CheckID(id, evtID))
            {
                state = true;
            }

            return state;
        }

    }
}
