/*
 * Defines what a Master Audio custom event receiver implements: register and unregister, report
 * subscriptions by event name, receive events with a Vector3 origin, and list its event groups.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	/// <summary>
	/// Receiver of Master Audio custom events.
	/// </summary>
	public interface ICustomEventReceiver
	{
		void CheckForIllegalCustomEvents ();
		void ReceiveEvent (string customEventName, Vector3 originPoint);
		bool SubscribesToEvent (string customEventName);
		void RegisterReceiver ();
		void UnregisterReceiver ();
		IList<AudioEventGroup> GetAllEvents ();
	}
}
