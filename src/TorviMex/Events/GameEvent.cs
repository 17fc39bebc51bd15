/*
 * Event type deriving straight from BaseEvent, with no data of its own.
 */
using UnityEngine;

namespace TorviMex.Events
{
	public class GameEvent : BaseEvent
	{
		public GameEvent() 
		{ }
	}
}
