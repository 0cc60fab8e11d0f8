using System;

/// <summary>
/// An edge of an FSMGraph between two states; the graph may travel it backward (from DstState to SrcState).
/// </summary>
public class FSMTransition
{
	public FSMTransition(Enum _SrcState, Enum _DstState)
	{
		SrcState = _SrcState;
		DstState = _DstState;
	}

	public Enum SrcState { get; private set; }
	public Enum DstState { get; private set; }

	/// <summary>
	/// True when the edge is traveled toward its source state.
	/// </summary>
	public bool IsBackward(Enum _Target)
	{
		return !Equals(_Target, DstState);
	}

	/// <summary>
	/// Called when the graph starts traveling the edge toward _Target.
	/// </summary>
	public virtual void OnStart(Enum _Target)
	{
	}

	/// <summary>
	/// Called every frame while the edge is traveled; true when it is done.
	/// </summary>
	public virtual bool OnUpdate(Enum _Target)
	{
		return true;
	}
}
