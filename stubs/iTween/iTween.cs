// Stand-in for the iTween tweening plug-in: only the members the program calls. A tween is a component on the
// tweened object that each frame eases a value from "from" to "to" over "time" seconds, sends it to "onupdate"
// on "onupdatetarget" and at the end sends "oncomplete" to "oncompletetarget"; a scale tween eases the object's
// local scale instead.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutQuint }

	private Hashtable m_Args;
	private float m_Elapsed;
	private Vector3? m_ScaleFrom, m_ScaleTo;

	public string tweenName { get { return m_Args["name"] as string; } }

	public static void ValueTo(GameObject _Target, Hashtable _Args)
	{
		_Target.AddComponent<iTween>().m_Args = _Args;
	}

	/// <summary>Scales the object from "scale" back to its scale now.</summary>
	public static void ScaleFrom(GameObject _Target, Hashtable _Args)
	{
		Vector3 scale = _Target.transform.localScale;
		iTween tween = _Target.AddComponent<iTween>();
		tween.m_Args = _Args;
		tween.m_ScaleFrom = (Vector3)_Args["scale"];
		tween.m_ScaleTo = scale;
		_Target.transform.localScale = tween.m_ScaleFrom.Value;
	}

	/// <summary>Scales the object from its scale now to "scale".</summary>
	public static void ScaleTo(GameObject _Target, Hashtable _Args)
	{
		iTween tween = _Target.AddComponent<iTween>();
		tween.m_Args = _Args;
		tween.m_ScaleFrom = _Target.transform.localScale;
		tween.m_ScaleTo = (Vector3)_Args["scale"];
	}

	public static void StopByName(GameObject _Target, string _Name, bool _IncludeChildren)
	{
		foreach (iTween tween in _IncludeChildren ? _Target.GetComponentsInChildren<iTween>() : _Target.GetComponents<iTween>())
		{
			if (tween.tweenName == _Name) { tween.enabled = false; Destroy(tween); }
		}
	}

	private object Arg(string _Key) { return m_Args.ContainsKey(_Key) ? m_Args[_Key] : null; }

	private void Update()
	{
		m_Elapsed += Time.deltaTime;
		float time = Convert.ToSingle(Arg("time") ?? 1f);
		float t = time <= 0f ? 1f : Mathf.Clamp01(m_Elapsed / time);
		if ((Arg("easetype") as EaseType?) == EaseType.easeOutQuint) t = 1f - (float)Math.Pow(1f - t, 5);
		if ((Arg("easetype") as string) == "easeOutQuad") t = 1f - (1f - t) * (1f - t);
		if (m_ScaleFrom.HasValue)
		{
			Vector3 a = m_ScaleFrom.Value, b = m_ScaleTo.Value;
			transform.localScale = new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
		else
		{
			float from = Convert.ToSingle(Arg("from")), to = Convert.ToSingle(Arg("to"));
			Send("onupdate", "onupdatetarget", from + (to - from) * t);
		}
		if (m_Elapsed >= time)
		{
			enabled = false;
			Destroy(this);
			Send("oncomplete", "oncompletetarget", null);
		}
	}

	private void Send(string _Method, string _Target, object _Value)
	{
		string method = Arg(_Method) as string;
		GameObject target = Arg(_Target) as GameObject ?? gameObject;
		if (method != null) target.SendMessage(method, _Value);
	}
}
