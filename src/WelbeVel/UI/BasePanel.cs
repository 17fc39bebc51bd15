/*
 * A panel announces itself on Start by raising a SubscribePanelEvent that carries this instance,
 * so a listener can track it. Show and Hide set the enabled and visible flags together, then
 * activate or deactivate the container object to match.
 */
using UnityEngine;
using TorviMex.Core;
using WelbeVel.Events;

namespace WelbeVel.UI
{
    public class BasePanel : MonoBehaviour, ISwitchableState, ISwitchableVisual
    {

        [SerializeField, HideInInspector]
        private int panelID;
        [SerializeField, HideInInspector]
        private bool isModular;

        /// <summary>
        /// These flags are not serialized, so both start false when loaded until Show, Hide or
        /// SetState runs.
        /// </summary>
        private bool isEnabled;
        private bool isVisable;

        [SerializeField]
        private GameObject container;

        public int PanelID
        {
            get { return panelID; }
            set { panelID = value; }
        }

        public virtual bool IsModular
        {
            get
            {
                return isModular;
            }
            set
            {
                isModular = value;
            }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        public bool IsVisable
        {
            get { return isVisable; }
            set { isVisable = value; }
        }

        public GameObject Container
        {
            get { return container; }
            set { container = value; }
        }

        /// <summary>
        /// Start runs once per component, so each panel raises its subscription event a single
        /// time.
        /// </summary>
        protected virtual void Start()
        {
            EventSystem.Instance.Raise(CreateAndReturnEvent());
        }

        private SubscribePanelEvent CreateAndReturnEvent()
        {
            return new SubscribePanelEvent { Panel = this };
        }

        public virtual void Show()
        {
            SetState(true);
            SwitchState();
        }

        public virtual void Hide()
        {
            SetState(false);
            SwitchState();
        }

        /// <summary>
        /// Changes only the flags; the container follows on the next SwitchState call, which is why
        /// Show and Hide call both, in this order.
        /// </summary>
        public void SetState(bool state)
        {
            isEnabled = state;
            isVisable = state;
        }

        public virtual void UpdatePanel()
        {
        }

        /// <summary>
        /// Reads only isVisable. With no container assigned, the flags still change but nothing is
        /// shown or hidden.
        /// </summary>
        public void SwitchState()
        {
            if (container != null)
            {
                container.SetActive(isVisable);
            }
        }
    }
}
