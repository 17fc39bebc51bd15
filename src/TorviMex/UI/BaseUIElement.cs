/*
 * MonoBehaviour base for UI elements that listens for update events while enabled and logs them in
 * its default handler.
 */
using TorviMex.Events;
using UnityEngine;

namespace TorviMex.UI
{
    public class BaseUIElement : MonoBehaviour
    {
        public BaseUIElement()
        { }

        public virtual void OnEnable()
        {
            // Subclasses overriding OnEnable or OnDisable must call base to keep this subscription
            // paired with its removal.
            EventSystem.Instance.AddListener<UpdateUIElementEvent>(onUpdate);
        }

        public virtual void OnDisable()
        {
            EventSystem.Instance.RemoveListener<UpdateUIElementEvent>(onUpdate);
        }

        protected virtual void onUpdate(UpdateUIElementEvent evt)
        {
            Debug.Log("Update UI Element!");
            Debug.Log("Event Type: " + evt.GetType());
        }
    }
}
