using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds dialogs asked for while they may not be shown (during a game) and shows them when Show is called.
/// </summary>
public class DialogManager : MonoBehaviour
{
	public static DialogManager instance { get; private set; }

	private readonly Queue<Action> m_Pending = new Queue<Action>();

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	/// <summary>
	/// Keeps a dialog to open on the next Show.
	/// </summary>
	public void Enqueue(Action _Open)
	{
		m_Pending.Enqueue(_Open);
	}

	/// <summary>
	/// Opens the dialogs kept.
	/// </summary>
	public void Show()
	{
		while (m_Pending.Count > 0)
			m_Pending.Dequeue()();
	}
}
