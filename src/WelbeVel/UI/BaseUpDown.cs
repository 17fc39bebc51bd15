/*
 * Holds a numeric value between serialized min and max bounds and changes it in response to
 * UpDownEvent. Events are filtered by the inherited CheckID against upDownID. An accepted event
 * moves the value by its Steps, or jumps to a bound when GoToEnd is set. After each change, the
 * OnUpdateSelection hook runs and then an UpDownValueEvent carrying the id and new value is
 * raised.
 */
using UnityEngine;
using WelbeVel.Events;

namespace WelbeVel.UI
{
    public class BaseUpDown : BaseUIElement, IUpDown
    {

        [SerializeField, HideInInspector]
        private int upDownID;
        [SerializeField, HideInInspector]
        private float min;
        [SerializeField, HideInInspector]
        private float max;
        [SerializeField, HideInInspector]
        private float currentValue;

        public int UpDownID
        {
            get
            {
                return upDownID;
            }
            set
            {
                upDownID = value;
            }
        }

        public float Min
        {
            get
            {
                return min;
            }
        }

        public float Max
        {
            get
            {
                return max;
            }
        }

        public float CurrentValue
        {
            get { return currentValue; }
            set { currentValue = value; }
        }

        public virtual void OnEnable()
        {
            EventSystem.Instance.AddListener<UpDownEvent>(onUpDownEvent);
        }

        public virtual void OnDisable()
        {
            EventSystem.Instance.RemoveListener<UpDownEvent>(onUpDownEvent);
        }

        /// <summary>
        /// Directions other than Increment and Decrement are ignored, and no value event is raised.
        /// </summary>
        private void onUpDownEvent(UpDownEvent evt)
        {
            if (!CheckID(upDownID, evt.ID))
            {
                return;
            }

            if (evt.Direction == UIUpDown.Increment)
            {
                Increment(evt.Steps, evt.GoToEnd);
            }
            else if (evt.Direction == UIUpDown.Decrement)
            {
                Decrement(evt.Steps, evt.GoToEnd);
            }
        }

        /// <summary>
        /// Clamps only against max. Example: min 0, max 10, value 8 and steps 5 gives 13, clamped
        /// to 10. With toEnd the value becomes 10 whatever the steps.
        /// </summary>
        private void Increment(float steps, bool toEnd)
        {

            currentValue += steps;

            if (toEnd)
            {
                currentValue = max;
            }
            else if (currentValue >= max)
            {
                currentValue = max;
            }

            OnUpdateSelection();
            RaiseNewValueEvent();
        }

        /// <summary>
        /// Mirrors Increment but clamps only against min. Example: value 2 minus steps 3 gives -1,
        /// which is clamped to 0 when min is 0.
        /// </summary>
        private void Decrement(float steps, bool toEnd)
        {

            currentValue -= steps;

            if (toEnd)
            {
                currentValue = min;
            }
            else if (currentValue <= min)
            {
                currentValue = min;
            }

            OnUpdateSelection();
            RaiseNewValueEvent();
        }

        /// <summary>
        /// Raised after every accepted step, even when clamping left the value where it was.
        /// </summary>
        protected virtual void RaiseNewValueEvent()
        {
            UpDownValueEvent upDownValueEvent = new UpDownValueEvent();
            upDownValueEvent.ID = upDownID;
            upDownValueEvent.NewValue = currentValue;
            EventSystem.Instance.Raise<UpDownValueEvent>(upDownValueEvent);
        }

        /// <summary>
        /// Empty hook called before the value event is raised, so overrides run ahead of it.
        /// </summary>
        protected virtual void OnUpdateSelection()
        {

        }

        /// <summary>
        /// Neither setter moves currentValue. A value left outside a changed range is only clamped
        /// by a later step toward that bound.
        /// </summary>
        public void SetMin(float min)
        {
            this.min = min;
        }

        public void SetMax(float max)
        {
            this.max = max;
        }
    }
}
