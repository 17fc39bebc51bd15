/*
 * Panel component that registers itself with the menu by raising a subscribe event in Start, and
 * is shown or hidden by toggling its container object's active state. Show and Hide set the
 * visible and enabled flags first, then SwitchState applies the enabled flag to the container.
 * When UseTransition is set, LeanTween also fades the container's RectTransform alpha over one
 * second.
 */
using TorviMex.Core;
using TorviMex.Events;
using UnityEngine;

namespace TorviMex.UI
{
    public class BasePanel : MonoBehaviour, ISwitchableState, ISwitchableVisual
    {
        /// <summary>
        /// Only Show and Hide change these flags; both start false.
        /// </summary>
        private bool isVisable = false;
        private bool isEnabled = false;

        [SerializeField]
        private bool useTransition;
        [SerializeField]
        private PanelType panelType;
        [SerializeField]
        private GameObject panelContainer;

        public bool IsVisable
        {
            get
            {
                return isVisable;
            }
        }

        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
        }

        public bool UseTransition
        {
            set
            {
                useTransition = value;
            }
            get
            {
                return useTransition;
            }
        }

        public PanelType PanelType
        {
            set
            {
                panelType = value;
            }
            get
            {
                return panelType;
            }
        }

        public GameObject PanelContainer
        {
            set
            {
                panelContainer = value;
            }
            get
            {
                return panelContainer;
            }
        }

        protected virtual void Start()
        {
            EventSystem.Instance.Raise(CreateAndReturnEvent());
        }

        private SubscribePanelEvent CreateAndReturnEvent()
        {
            return new SubscribePanelEvent { Panel = this };
        }

        private void Transition(float alpha, float time)
        {
            // Looks up the container's RectTransform on each call and tweens its alpha to the
            // given value over time seconds.
            LeanTween.alpha(panelContainer.GetComponent<RectTransform>(), alpha, time);
        }

        public virtual void Show()
        {
            isVisable = true;
            isEnabled = true;
            SwitchState();

            if (useTransition)
            {
                // Shown panels fade to 0.4 alpha over one second, hidden ones to zero.
                Transition(0.4f, 1f);
            }
        }

        public virtual void Hide()
        {
            isVisable = false;
            isEnabled = false;
            // The container is deactivated before the fade-out is started.
            SwitchState();

            if (useTransition)
            {
                Transition(0f, 1f);
            }
        }

        public void SwitchState()
        {
            panelContainer.SetActive(isEnabled);
        }
    }
}
