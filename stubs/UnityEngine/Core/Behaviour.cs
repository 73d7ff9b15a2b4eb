// Stand-in for Unity's Behaviour: a component that can be switched on and off (OnEnable/OnDisable).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value)
					return;
				on = value;
				if (awoken && gameObject.activeInHierarchy)
					Engine.SendTo(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}
}
