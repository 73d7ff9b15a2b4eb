// Stand-in for Unity's internal GUILayoutGroup: places GUILayout controls down a vertical group or across a horizontal one.
namespace UnityEngine
{
	internal class GUILayoutGroup
	{
		// where the group starts, and the room its controls take by default
		public Rect rect;
		public bool horizontal;
		// the length used along the group, and the largest control across it
		public float used;
		public float across;

		public GUILayoutGroup(Rect rect, bool horizontal)
		{
			this.rect = rect;
			this.horizontal = horizontal;
		}

		public Rect Next(float width, float height)
		{
			Rect r = horizontal ? new Rect(rect.x + used, rect.y, width, height) : new Rect(rect.x, rect.y + used, width, height);
			used += horizontal ? width : height;
			across = Mathf.Max(across, horizontal ? height : width);
			return r;
		}

		public Rect Used()
		{
			return horizontal ? new Rect(rect.x, rect.y, used, across) : new Rect(rect.x, rect.y, across, used);
		}
	}
}
