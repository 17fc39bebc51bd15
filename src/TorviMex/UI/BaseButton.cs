/*
 * UI element that hooks a Unity Button's click to the overridable onClick while enabled and
 * unhooks it when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorviMex.UI
{
    public class BaseButton : BaseUIElement
    {
        private Button btn;

        public BaseButton()
        {}

        public virtual void Awake()
        {
            // Awake runs before OnEnable, so btn is set by the time the click listener is added.
            btn = gameObject.GetComponent<Button>();
        }

        public override void OnEnable()
        {
            base.OnEnable();
            btn.onClick.AddListener(onClick);
        }

        public override void OnDisable()
        {
            base.OnDisable();
            btn.onClick.RemoveListener(onClick);
        }

        public virtual void onClick()
        { 
            
        }
    }
}
