/*
 * UI element holding a text string in a plain property; its enable and disable only pass through
 * to the base update-event subscription.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorviMex.UI
{
	public class BaseText : BaseUIElement
	{
		private string textValue;

		public string TextValue {
			set {
				textValue = value;
			}

			get {
				return textValue;
			}
		}

		public BaseText()
		{ }

		public override void OnEnable() 
		{
			base.OnEnable ();
		}

		public override void OnDisable() 
		{
			base.OnDisable ();
		}
	}
}
