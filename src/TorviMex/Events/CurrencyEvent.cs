/*
 * UI event carrying an integer currency amount in a plain get/set property.
 */
using UnityEngine;

namespace TorviMex.Events
{
	public class CurrencyEvent : UIEvent
	{
		private int currency;

		public int Currency {
			set {
				currency = value;
			}

			get {
				return currency;
			}
		}

		public CurrencyEvent()
		{ }
	}
}
