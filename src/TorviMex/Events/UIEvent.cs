/*
 * Base for UI events, adding a settable reference to a UI element.
 */
using UnityEngine;

namespace TorviMex.Events
{
	public class UIEvent : BaseEvent
	{
		private TorviMex.UI.BaseUIElement uiElement;

		public TorviMex.UI.BaseUIElement UIElement {
			set {
				uiElement = value;
			}

			get {
				return uiElement;
			}
		}

		public UIEvent()
		{  }
	}
}
