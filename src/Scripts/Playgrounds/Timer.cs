using UnityEngine;

// A stopwatch on game time; reads as the seconds it has run
public class Timer
{
	private float elapsed;
	private float startTime;
	private bool running;

	public void Start ()
	{
		if (!running) {
			running = true;
			startTime = Time.time;
		}
	}

	public void Stop ()
	{
		elapsed = this;
		running = false;
	}

	// Back to zero; a running timer goes on from now
	public void Reset ()
	{
		elapsed = 0;
		startTime = Time.time;
	}

	public static implicit operator float (Timer t)
	{
		return t.running ? t.elapsed + Time.time - t.startTime : t.elapsed;
	}
}
