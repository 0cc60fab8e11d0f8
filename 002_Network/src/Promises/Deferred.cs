/*
 * Lets the code that makes a Deferred<T> end it with a value (Success), a message (Fail) or a
 * cancel; Promise.Settle keeps only the first end. Success callbacks wait in a list while pending
 * and run at once if added after success.
 */
using System;
using System.Collections.Generic;

namespace Promises
{
	/// <summary>
	/// A promise that its maker ends: Success with the value, Fail or Cancel with a message. Only the first end
	/// counts.
	/// </summary>
	public class Deferred<T> : Promise<T>
	{
		#region Variables
		private readonly List<Action<T>> m_SuccessCallbacks = new List<Action<T>>();
		private T m_Value;
		#endregion

		public Deferred() : base() {}

		public void Success(T _Value)
		{
			// Settle's false return is not checked below, so this guard keeps a second Success
			// from overwriting the value or rerunning callbacks.
			if (!IsPending)
				return;
			m_Value = _Value;
			Settle(PromiseState.Succeeded, null);
			// The list is copied and cleared first, so the stored callbacks run only once.
			List<Action<T>> callbacks = new List<Action<T>>(m_SuccessCallbacks);
			m_SuccessCallbacks.Clear();
			callbacks.ForEach(c => c(_Value));
		}

		public void Fail(string _Message)
		{
			Settle(PromiseState.Failed, _Message);
		}

		public void Fail()
		{
			Fail(null);
		}

		public void Cancel(string _Message)
		{
			Settle(PromiseState.Cancelled, _Message);
		}

		#region Promise<T>
		public override Promise<T> OnSuccess(Action<T> _Callback)
		{
			if (IsPending)
				m_SuccessCallbacks.Add(_Callback);
			else if (State == PromiseState.Succeeded)
				_Callback(m_Value);
			return this;
		}

		public override Promise<T> OnSuccess(IEnumerable<Action<T>> _Callbacks)
		{
			foreach (Action<T> callback in _Callbacks)
				OnSuccess(callback);
			return this;
		}

		public override Promise<T> OnResolved(IEnumerable<Action> _Callbacks)
		{
			// Each callback is wrapped as a success callback, so it runs only on success, not on
			// fail or cancel.
			foreach (Action callback in _Callbacks)
				OnSuccess(v => callback());
			return this;
		}
		#endregion
	}
}
