using System;
using System.Collections.Generic;

namespace Promises
{
	/// <summary>
	/// The result of work that ends later: it fails or is cancelled with a message (or succeeds, see
	/// Promise&lt;T&gt;). Callbacks run once, in the order added; one added after the end runs at once.
	/// </summary>
	public abstract class Promise
	{
		#region Types
		protected enum PromiseState
		{
			Pending,
			Succeeded,
			Failed,
			Cancelled
		}
		#endregion

		#region Variables
		private readonly List<Action<string>> m_FailCallbacks = new List<Action<string>>();
		private readonly List<Action<string>> m_CancelCallbacks = new List<Action<string>>();
		private string m_Message;
		#endregion

		protected Promise()
		{
			State = PromiseState.Pending;
		}

		protected PromiseState State { get; private set; }

		public bool IsPending
		{
			get { return State == PromiseState.Pending; }
		}

		public Promise OnFail(Action<string> _Callback)
		{
			AddCallback(m_FailCallbacks, PromiseState.Failed, _Callback);
			return this;
		}

		public Promise OnCancel(Action<string> _Callback)
		{
			AddCallback(m_CancelCallbacks, PromiseState.Cancelled, _Callback);
			return this;
		}

		/// <summary>
		/// Ends the promise in the given state and runs its callbacks; false when it had already ended.
		/// </summary>
		protected bool Settle(PromiseState _State, string _Message)
		{
			if (State != PromiseState.Pending)
				return false;
			State = _State;
			m_Message = _Message;
			if (_State == PromiseState.Failed)
				m_FailCallbacks.ForEach(c => c(_Message));
			else if (_State == PromiseState.Cancelled)
				m_CancelCallbacks.ForEach(c => c(_Message));
			m_FailCallbacks.Clear();
			m_CancelCallbacks.Clear();
			return true;
		}

		private void AddCallback(List<Action<string>> _List, PromiseState _State, Action<string> _Callback)
		{
			if (State == PromiseState.Pending)
				_List.Add(_Callback);
			else if (State == _State)
				_Callback(m_Message);
		}
	}
}
