/*
 * Invokes an inspector-assigned UnityEvent each time this component is enabled.
 */
using UnityEngine;
using UnityEngine.Events;

namespace LorvaTor
{
	public class UnityEventRaiser : MonoBehaviour
	{
		public UnityEvent OnEnableEvent;


		public void OnEnable()
		{
			OnEnableEvent.Invoke();
		}
	}
}
