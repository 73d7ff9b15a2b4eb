// Stand-in for Unity's MovieTexture: a movie without frames, which shows nothing; a played movie plays during the frame
// it was started in (longer when looping).
namespace UnityEngine
{
	public class MovieTexture : Texture
	{
		public bool loop;
		public AudioClip audioClip;
		bool playing;
		float startTime;

		public MovieTexture() : base(0, 0)
		{
		}

		public bool isPlaying
		{
			get { return playing && (loop || Time.time <= startTime); }
		}

		public void Play()
		{
			playing = true;
			startTime = Time.time;
		}
	}
}
