/*
 * Coroutine tweens that move a transform's 2D scale or a color from a start value to a target over
 * a duration in seconds. Each one sets the start value first, then advances t by Time.deltaTime
 * after every yielded frame, so the first frame uses t = 0. Because t / _Duration is below 1
 * inside the loop, each tween sets the exact target after the loop. A duration of zero or less
 * skips the loop and jumps straight to the target.
 */
using System.Collections;
using UnityEngine;

public static class Coroutines
{
	/// <summary>
	/// Lerp scale coroutine.
	/// </summary>
	public static IEnumerator ScaleLerp(Transform _Transform, Vector2 _Actual, Vector2 _Target, float _Duration)
	{
		_Transform.localScale = _Actual.ToVector3(1.0f);
		float t = 0.0f;
		// Time.deltaTime follows Time.timeScale, so a paused time scale stalls these loops.
		while (t < _Duration)
		{
			_Transform.localScale = Vector2.Lerp(_Actual, _Target, t / _Duration).ToVector3(1.0f);
			yield return null;
			t += Time.deltaTime;
		}
		_Transform.localScale = _Target.ToVector3(1.0f);
	}

	/// <summary>
	/// Ease scale coroutine.
	/// </summary>
	public static IEnumerator ScaleEaseOutCirc(Transform _Transform, Vector2 _Actual, Vector2 _Target, float _Duration)
	{
		_Transform.localScale = _Actual.ToVector3(1.0f);
		float t = 0.0f;
		while (t < _Duration)
		{
			_Transform.localScale = Utility.EaseOutCirc(_Actual, _Target, t / _Duration).ToVector3(1.0f);
			yield return null;
			t += Time.deltaTime;
		}
		// Keeps the current z while the final x and y are set exactly.
		_Transform.localScale = new Vector3(_Target.x, _Target.y, _Transform.localScale.z);
	}

	/// <summary>
	/// Ease scale coroutine.
	/// </summary>
	public static IEnumerator ScaleEaseInCirc(Transform _Transform, Vector2 _Actual, Vector2 _Target, float _Duration)
	{
		_Transform.localScale = _Actual.ToVector3(1.0f);
		float t = 0.0f;
		while (t < _Duration)
		{
			_Transform.localScale = Utility.EaseInCirc(_Actual, _Target, t / _Duration).ToVector3(1.0f);
			yield return null;
			t += Time.deltaTime;
		}
		_Transform.localScale = new Vector3(_Target.x, _Target.y, _Transform.localScale.z);
	}
	/// <summary>
	/// Ease scale coroutine.
	/// </summary>
	public static IEnumerator ScaleEaseOutElastic(Transform _Transform, Vector2 _Actual, Vector2 _Target, float _Duration)
	{
		_Transform.localScale = _Actual.ToVector3(1.0f);
		float t = 0.0f;
		while (t < _Duration)
		{
			_Transform.localScale = Utility.LertpEaseOutElastic(_Actual, _Target, t / _Duration).ToVector3(1.0f);
			yield return null;
			t += Time.deltaTime;
		}
		_Transform.localScale = _Target.ToVector3(1.0f);
	}

	/// <summary>
	/// Node color lerp coroutine.
	/// </summary>
	public static IEnumerator ColorLerp(UINode _Node, Color _Actual, Color _Target, float _Duration)
	{
		_Node.Color = _Actual;
		float t = 0.0f;
		while (t < _Duration)
		{
			Color color = Color.Lerp(_Actual, _Target, t / _Duration);
			_Node.Color = color;
			yield return null;
			t += Time.deltaTime;
		}
		_Node.Color = _Target;
	}

	/// <summary>
	/// Attribute color lerp coroutine.
	/// </summary>
	public static IEnumerator AttributeColorLerp(UIAttributeColor _Attribute, Color _Actual, Color _Target, float _Duration)
	{
		_Attribute.Value = _Actual;
		float t = 0.0f;
		while (t < _Duration)
		{
			Color color = Color.Lerp(_Actual, _Target, t / _Duration);
			_Attribute.Value = color;
			yield return null;
			t += Time.deltaTime;
		}
		_Attribute.Value = _Target;
	}
}
