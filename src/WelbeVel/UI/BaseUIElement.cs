using UnityEngine;

namespace WelbeVel.UI
{
    public class BaseUIElement : MonoBehaviour
    {
        /// <summary>
        /// True when an event's ID addresses the element with this ID.
        /// </summary>
        protected bool CheckID(int id, int evtID)
        {
            return id == evtID;
        }
    }
}
