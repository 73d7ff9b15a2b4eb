// Stand-in for Unity's RectOffset: the margin, padding or overflow of a GUIStyle.
namespace UnityEngine
{
	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;

		internal RectOffset Copy()
		{
			return (RectOffset)MemberwiseClone();
		}
	}
}
