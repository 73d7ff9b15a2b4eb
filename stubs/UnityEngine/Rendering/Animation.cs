// Stand-in for Unity's Animation: its clip and a state per clip name; poses nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		Dictionary<string, AnimationState> states;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (states == null)
					states = new Dictionary<string, AnimationState>();
				if (!states.TryGetValue(name, out state))
				{
					state = new AnimationState();
					states[name] = state;
				}
				return state;
			}
		}

		// Applies the states' poses in Unity; there are no curves here.
		public void Sample()
		{
		}
	}
}
