/*
 * Event wrappers that keep subscribers in an ordered list and call them in subscription order.
 * Invocation runs over a copy, so handlers may subscribe or unsubscribe during a call; a handler
 * removed mid-call still runs in that pass. Duplicates are allowed, remove takes out the first
 * match, and null entries are skipped.
 */
using System;
using System.Collections.Generic;

public class CustomEventList
{
	private List<Action> m_Callbacks = new List<Action>();

	public event Action Event
	{
		add
		{
			m_Callbacks.Add(value);
		}
		remove
		{
			m_Callbacks.Remove(value);
		}
	}

	public void InvokeEvent()
	{
		// The copy protects the loop from changes that handlers make to m_Callbacks.
		List<Action> callbacks = new List<Action>(m_Callbacks);
		foreach(Action callback in callbacks)
		{
			if (callback != null)
			{
				callback.Invoke();
			}
		}
	}
}

public class CustomEventList<T>
{
	private List<Action<T>> m_Callbacks = new List<Action<T>>();

	public event Action<T> Event
	{
		add
		{
			m_Callbacks.Add(value);
		}
		remove
		{
			m_Callbacks.Remove(value);
		}
	}

	public bool IsEmpty
	{
		get
		{
			return m_Callbacks.Count == 0;
		}
	}

	public void InvokeEvent(T _Object)
	{
		List<Action<T>> callbacks = new List<Action<T>>(m_Callbacks);
		foreach(Action<T> callback in callbacks)
		{
			if (callback != null)
			{
				callback.Invoke(_Object);
			}
		}
	}
}

public class CustomEventList<T0, T1>
{
	private List<Action<T0, T1>> m_Callbacks = new List<Action<T0, T1>>();

	public event Action<T0, T1> Event
	{
		add
		{
			m_Callbacks.Add(value);
		}
		remove
		{
			m_Callbacks.Remove(value);
		}
	}

	public bool IsEmpty
	{
		get
		{
			return m_Callbacks.Count == 0;
		}
	}

	public void InvokeEvent(T0 _Object0, T1 _Object1)
	{
		List<Action<T0, T1>> callbacks = new List<Action<T0, T1>>(m_Callbacks);
		foreach(Action<T0, T1> callback in callbacks)
		{
			if (callback != null)
			{
				callback.Invoke(_Object0, _Object1);
			}
		}
	}
}
