using System;
using System.Collections.Generic;

/// <summary>
/// A graph of states joined by transitions. Goto finds the shortest way from the current state (or the state
/// the edge being traveled leads to) and Update travels it edge by edge; going to the current state travels
/// its self-edge when it has one.
/// </summary>
public class FSMGraph
{
	#region Types
	private class Edge
	{
		public Enum From;
		public Enum To;
		public FSMTransition Transition;
	}
	#endregion

	#region Variables
	private readonly List<Edge> m_Edges = new List<Edge>();
	private readonly Queue<Edge> m_Path = new Queue<Edge>();
	private Enum m_Current;
	private Edge m_Edge;
	#endregion

	#region Properties
	/// <summary>Raised with the destination when a move starts.</summary>
	public event Action<Enum> OnStartChangeState;
	/// <summary>Raised with the destination when it is reached.</summary>
	public event Action<Enum> OnFinishChangeState;

	/// <summary>The state last asked for by Goto, null before.</summary>
	public Enum DestState { get; private set; }

	public bool IsChanging
	{
		get { return m_Edge != null; }
	}
	#endregion

	#region Methods
	/// <summary>
	/// Adds the transition one way, from its source to its destination (or backward).
	/// </summary>
	public void CreateSingleLine(FSMTransition _Transition, bool _Backward)
	{
		m_Edges.Add(_Backward
			? new Edge { From = _Transition.DstState, To = _Transition.SrcState, Transition = _Transition }
			: new Edge { From = _Transition.SrcState, To = _Transition.DstState, Transition = _Transition });
	}

	/// <summary>
	/// Adds the transition both ways.
	/// </summary>
	public void CreateDoubleLine(FSMTransition _Transition)
	{
		CreateSingleLine(_Transition, false);
		CreateSingleLine(_Transition, true);
	}

	public void Init(Enum _State)
	{
		m_Current = _State;
		m_Edge = null;
		m_Path.Clear();
	}

	public void Goto(Enum _State)
	{
		DestState = _State;
		if (m_Edge != null)
		{
			// The way is found again when the edge being traveled ends.
			m_Path.Clear();
			if (OnStartChangeState != null)
				OnStartChangeState(_State);
			return;
		}
		if (!FindPath(m_Current, _State))
			return;
		if (OnStartChangeState != null)
			OnStartChangeState(_State);
		Next();
		// A self-edge sets the state where it is: it ends at once.
		if (Equals(m_Current, _State))
			Update();
	}

	public void Update()
	{
		if (m_Edge == null || !m_Edge.Transition.OnUpdate(m_Edge.To))
			return;
		m_Current = m_Edge.To;
		m_Edge = null;
		if (m_Path.Count == 0 && !Equals(m_Current, DestState))
			FindPath(m_Current, DestState);
		if (m_Path.Count > 0)
		{
			Next();
		}
		else if (OnFinishChangeState != null)
		{
			OnFinishChangeState(m_Current);
		}
	}

	private void Next()
	{
		m_Edge = m_Path.Dequeue();
		m_Edge.Transition.OnStart(m_Edge.To);
	}

	/// <summary>
	/// Fills the path with the fewest edges from one state to another; false when there is none.
	/// </summary>
	private bool FindPath(Enum _From, Enum _To)
	{
		m_Path.Clear();
		if (Equals(_From, _To))
		{
			Edge self = m_Edges.Find(e => Equals(e.From, _From) && Equals(e.To, _To));
			if (self != null)
				m_Path.Enqueue(self);
			return self != null;
		}
		Dictionary<Enum, Edge> reachedBy = new Dictionary<Enum, Edge>();
		Queue<Enum> open = new Queue<Enum>();
		open.Enqueue(_From);
		reachedBy[_From] = null;
		while (open.Count > 0 && !reachedBy.ContainsKey(_To))
		{
			Enum state = open.Dequeue();
			foreach (Edge edge in m_Edges)
			{
				if (Equals(edge.From, state) && !reachedBy.ContainsKey(edge.To))
				{
					reachedBy[edge.To] = edge;
					open.Enqueue(edge.To);
				}
			}
		}
		if (!reachedBy.ContainsKey(_To))
			return false;
		List<Edge> path = new List<Edge>();
		for (Edge edge = reachedBy[_To]; edge != null; edge = reachedBy[edge.From])
			path.Insert(0, edge);
		path.ForEach(m_Path.Enqueue);
		return true;
	}
	#endregion
}
