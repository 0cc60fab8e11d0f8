/*
 * Holds a duration and the last sampled time; Init resets the sampled time to zero.
 */
using UnityEngine;

public class Timer : ISample
{
	public float Timeout { get; set; }
	public float Duration { get; set; }

	public void Init(float _Duration)
	{
		this.Duration = _Duration;
		this.Timeout = 0;
	}

	public void Sample(float _Time)
	{
		this.Timeout = _Time;
	}
}
