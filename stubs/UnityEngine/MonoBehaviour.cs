// Stand-in for the Unity engine's MonoBehaviour (script base: Invoke, coroutines, print; the callbacks come from Engine).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool onEnabled;

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, 0f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { Engine.CancelInvokes(this, null); }

		public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }

		public bool IsInvoking() { return Engine.IsInvoking(this, null); }

		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return Engine.StartCoroutine(this, methodName, null, false); }

		public Coroutine StartCoroutine(string methodName, object value) { return Engine.StartCoroutine(this, methodName, value, true); }

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }

		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.routine == routine); }

		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

		public static void print(object message) { Debug.Log(message); }
	}
}
