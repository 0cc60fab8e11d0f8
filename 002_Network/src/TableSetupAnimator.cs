/*
 * Unity component that moves a table setup between camera views through a state graph built in
 * Awake: Spectate, three seats, and a cards view and a bet view for each seat. Clip transitions
 * step an Animation clip by hand each frame, forward or backward, and config entries pose one clip
 * at a fixed phase. Every sample stores the phase, endpoints and duration, then raises
 * SampleAnimation. Graph changes are re-raised as StartChangeView and FinishChangeView, Update
 * drives the graph every frame, and GotoState requests a new target.
 */
using System;
using UnityEngine;



public class TableSetupAnimator : MonoBehaviour
{
	private const float ASPECT_DETECT_DELTA = 0.05f;

	public delegate void InterpolateMethod(float _Phase, bool _Backward = false);
	public event Action SampleAnimation;
	public event Action<Enum> StartChangeView;
	public event Action<Enum> FinishChangeView;

	private FSMGraph m_FSMGraph = new FSMGraph();

	public bool IsStartedMove
	{
		get { return m_FSMGraph.IsChanging; }
	}

	public virtual Enum State
	{
		// Reports the graph's destination state, or TableState.None when the graph or its
		// destination is missing.
		get { return m_FSMGraph != null && m_FSMGraph.DestState != null ? m_FSMGraph.DestState : TableState.None; }
	}

	public float AnimationPhase { get; private set; }
	public Enum TableStateFrom { get; private set; }
	public Enum TableStateTo { get; private set; }
	public float AnimationDuration { get; private set; }



	/// <summary>
	/// Spectate is fixed at 2, so Place0 is 3 and the values run up to BetPlace2 at 11; Awake looks
	/// up PlaceN, TablePlaceN and BetPlaceN by name, so renaming members breaks graph building.
	/// </summary>
	public enum TableState
	{
		None,
		Spectate = 2,
		Place0,
		Place1,
		Place2,
		TablePlace0,
		TablePlace1,
		TablePlace2,
		BetPlace0,
		BetPlace1,
		BetPlace2
	}


	protected class InterpolateTransition : FSMTransition
	{
		private TableSetupAnimator m_Table;
		private InterpolateMethod m_InterpolateMethod;
		private float m_Duration;
		private float m_Time;

		public InterpolateTransition(
			TableState _From,
			TableState _To,
			TableSetupAnimator _Table,
			InterpolateMethod _InterpolateMethod,
			float _Duration)
			: base(_From, _To)
		{
			m_Table = _Table;
			m_Duration = _Duration;
			m_InterpolateMethod = _InterpolateMethod;
		}

		public override void OnStart(Enum _Target)
		{
			base.OnStart(_Target);
			m_Time = 0;
			m_Table.SampleTransition(this, m_Time, m_Duration, m_InterpolateMethod, IsBackward(_Target));
		}

		public override bool OnUpdate(Enum _Target)
		{
			m_Time += Time.deltaTime;
			// Completion is decided before clamping, so the last sample lands exactly on the
			// duration; for example, with a duration of 0.5 and a time of 0.52, the transition
			// reports complete and samples at 0.5.
			bool isComplete = m_Time < 0 || m_Time > m_Duration;
			m_Time = Mathf.Clamp(m_Time, 0, m_Duration);
			m_Table.SampleTransition(this, m_Time, m_Duration, m_InterpolateMethod, IsBackward(_Target));
			return isComplete;
		}
	}

	/// <summary>
	/// Plays the clip named by the request delegate, stepping its AnimationState time forward, or
	/// backward when IsBackward holds for the target.
	/// </summary>
	protected class Transition : FSMTransition
	{
		private TableSetupAnimator m_Table;
		private Animation m_AnimationComponent;
		private Func<string> m_Request;
		private string m_Animation;

		public Transition(
			TableState _From,
			TableState _To,
			TableSetupAnimator _Table,
			Func<string> _Request)
			: base(_From, _To)
		{
			m_Table = _Table;
			m_Request = _Request;
			m_AnimationComponent = m_Table.GetComponent<Animation>();
		}

		public override void OnStart(Enum _Target)
		{
			base.OnStart(_Target);
			m_Animation = m_Request.Invoke();
			AnimationState animationState = m_AnimationComponent[m_Animation];
			if (animationState != null)
			{
				// Backward playback starts at the clip's end so that it can run down to zero.
				if (IsBackward(_Target))
					animationState.time = animationState.length;
				else
					animationState.time = 0;
				m_Table.SampleTransition(this, animationState, m_AnimationComponent.GetClip(m_Animation));
			}
		}

		public override bool OnUpdate(Enum _Target)
		{
			AnimationState animationState = m_AnimationComponent[m_Animation];
			// A missing clip ends the transition at once, so the graph does not wait forever.
			if (animationState == null)
				return true;

			if (IsBackward(_Target))
				animationState.time -= Time.deltaTime;
			else
				animationState.time += Time.deltaTime;

			bool isComplete = animationState.time < 0 || animationState.time > animationState.length;
			animationState.time = Mathf.Clamp(animationState.time, 0, animationState.length);
			m_Table.SampleTransition(this, animationState, m_AnimationComponent.GetClip(m_Animation));
			return isComplete;
		}
	}

	/// <summary>
	/// Self-loop entry for one state that, when started, poses the requested clip at m_Phase times
	/// its length; for example, phase 1 on a 2 s clip samples the final pose at 2 s.
	/// </summary>
	protected class TableConfig : FSMTransition
	{
		private TableSetupAnimator m_Table;
		private Animation m_AnimationComponent;
		private Func<string> m_Request;
		private float m_Phase = 1;

		public TableConfig(Enum _State, TableSetupAnimator _Table, float _Phase, Func<string> _Request)
			: base(_State, _State)
		{
			m_Table = _Table;
			m_Request = _Request;
			m_Phase = _Phase;
			m_AnimationComponent = m_Table.GetComponent<Animation>();
		}

		public override void OnStart(Enum _Target)
		{
			base.OnStart(_Target);
			string request = m_Request.Invoke();
			AnimationState animationState = m_AnimationComponent[request];
			if (animationState != null)
			{
				m_Table.SampleConfig(this, animationState, m_AnimationComponent.GetClip(request), m_Phase * animationState.length);
			}
		}
	}

	protected void SampleTransition(InterpolateTransition _Transition, float _Time, float _Duration, InterpolateMethod _InterpolateMethod, bool _IsBackward)
	{
		// A near-zero duration jumps straight to phase 1 instead of dividing by zero.
		float phase = Mathf.Approximately(_Duration, 0) ? 1 : _Time / _Duration;
		_InterpolateMethod(phase, _IsBackward);
		this.AnimationPhase = phase;
		this.TableStateFrom = _Transition.SrcState;
		this.TableStateTo = _Transition.DstState;
		this.AnimationDuration = _Duration;
		this.OnSampleAnimation();
	}

	protected void SampleTransition(Transition _Transition, AnimationState _State, AnimationClip _Clip)
	{
		_Clip.SampleAnimation(gameObject, _State.time);
		this.AnimationPhase = _State.time / _Clip.length;
		this.TableStateFrom = _Transition.SrcState;
		this.TableStateTo = _Transition.DstState;
		this.AnimationDuration = _Clip.length;
		this.OnSampleAnimation();
	}

	protected void SampleConfig(TableConfig _View, AnimationState _State, AnimationClip _Clip, float _Time)
	{
		_Clip.SampleAnimation(gameObject, _Time);
		this.TableStateFrom = _View.SrcState;
		this.TableStateTo = _View.DstState;
		this.AnimationDuration = _Clip.length;
		this.OnSampleAnimation();
	}

	protected virtual void OnSampleAnimation()
	{
		if (SampleAnimation != null)
			SampleAnimation();
	}

	protected virtual void OnStartChangeView(Enum _Obj)
	{
		if (StartChangeView != null)
			StartChangeView(_Obj);
	}

	protected virtual void OnFinishChangeView(Enum _Obj)
	{
		if (FinishChangeView != null)
			FinishChangeView(_Obj);
	}



	[ContextMenu("Reinit")]
	void Awake()
	{
		m_FSMGraph = new FSMGraph();
		Animation animationComponent = this.gameObject.GetComponent<Animation>();
		if (animationComponent == null)
		{
			Print.LogError("Animation component not found for TableSetup game object");
			return;
		}
		// Spectate
		m_FSMGraph.CreateSingleLine(new TableConfig(TableState.Spectate, this, 0, delegate
		{
			return string.Format("SitToTable1{0}", GetPostFixAnimName());
		}), false);
		// Places
		for (int i = 0; i < 3; ++i)
		{
			string strState = string.Format("Place{0}", i);
			// For example, seat 2 on a non-HD 4:3 screen gives SitToTable2_4d3; placeClip is
			// declared inside the loop, so each delegate captures its own seat's name rather than
			// the last one.
			string placeClip = string.Format("SitToTable{0}{1}", i, GetPostFixAnimName());
			TableState state = (TableState)Enum.Parse(typeof(TableState), strState);
			m_FSMGraph.CreateDoubleLine(new Transition(TableState.Spectate, state, this, delegate
			{
				return placeClip;
			}));
			m_FSMGraph.CreateSingleLine(new TableConfig(state, this, 1, delegate
			{
				return placeClip;
			}), false);
			// Views
			for (int j = 0; j < 2; ++j)
			{
				// j 0 builds the cards view (TablePlace) and j 1 builds the bet view (BetPlace) of
				// seat i; for example, i 1 and j 1 give BetPlace1, with the clips ViewToBet1 and
				// BetToSpect1 plus the suffix.
				string strViewState = string.Format("{0}Place{1}", j == 0 ? "Table" : "Bet", i);
				string targetClip = string.Format("ViewTo{0}{1}{2}", j == 0 ? "Cards" : "Bet", i, GetPostFixAnimName());
				string toSpectatorClip = string.Format("{0}ToSpect{1}{2}", j == 0 ? "Cards" : "Bet", i, GetPostFixAnimName());
				TableState viewState = (TableState)Enum.Parse(typeof(TableState), strViewState);
				m_FSMGraph.CreateDoubleLine(new Transition(state, viewState, this, delegate
				{
					return targetClip;
				}));
				m_FSMGraph.CreateSingleLine(new Transition(viewState, TableState.Spectate, this, delegate
				{
					return toSpectatorClip;
				}), false);
				m_FSMGraph.CreateSingleLine(new TableConfig(viewState, this, 1, delegate
				{
					return targetClip;
				}), false);
			}
		}
		// The change handlers are attached only after these two calls, so change events raised
		// during them do not reach StartChangeView or FinishChangeView.
		m_FSMGraph.Init(TableState.Spectate);
		m_FSMGraph.Goto(TableState.Spectate);
		m_FSMGraph.OnStartChangeState += delegate(Enum _State)
		{
			this.OnStartChangeView(_State);
		};
		m_FSMGraph.OnFinishChangeState += delegate(Enum _State)
		{
			this.OnFinishChangeView(_State);
		};
	}

	void Update()
	{
		m_FSMGraph.Update();
	}



	public void Init()
	{
		
	}

	public void GotoState(TableState _State)
	{
		m_FSMGraph.Goto(_State);
	}

	private string GetPostFixAnimName()
	{
		if (!AppConfig.IS_HD)
		{
			// The small delta pushes ratios that sit just under a threshold over it: 16:9 (1.778)
			// gives no suffix, 16:10 (1.6) gives _3d2, and 4:3 (1.333) gives _4d3; HD builds
			// always use _hd.
			float aspectRatio = UICamera.aspect + ASPECT_DETECT_DELTA;
			if (aspectRatio > 1.775f)
				return string.Empty;
			return aspectRatio > 1.5f ? "_3d2" : "_4d3";
		}
		return "_hd";
	}
}
