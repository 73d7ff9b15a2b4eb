// Stand-in for Unity's MonoBehaviour: the base of the game's scripts, with timers and coroutines.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			Coroutine.Start(this, Invoking(methodName, time, 0), methodName, true);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Coroutine.Start(this, Invoking(methodName, time, repeatRate), methodName, true);
		}

		public void CancelInvoke(string methodName)
		{
			Coroutine.Stop(this, methodName, true);
		}

		IEnumerator Invoking(string methodName, float time, float repeatRate)
		{
			yield return new WaitForSeconds(time);
			Engine.SendTo(this, methodName);
			while (repeatRate > 0)
			{
				yield return new WaitForSeconds(repeatRate);
				Engine.SendTo(this, methodName);
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutine.Start(this, routine, null, false);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = Engine.FindMessage(GetType(), methodName);
			return Coroutine.Start(this, (IEnumerator)method.Invoke(this, null), methodName, false);
		}

		public void StopCoroutine(string methodName)
		{
			Coroutine.Stop(this, methodName, false);
		}
	}
}
