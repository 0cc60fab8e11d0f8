// Stand-in for the Unity engine's coroutines and yield instructions (null, WaitForSeconds, WaitForEndOfFrame,
// a nested IEnumerator or Coroutine, a WWW that is not done yet), stepped by EngineDriver.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;
		public WaitForSeconds(float _Seconds) { Seconds = _Seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		private object m_Wait;
		private float m_WaitUntil;
		internal string MethodName;
		internal bool AtEndOfFrame { get { return m_Wait is WaitForEndOfFrame; } }
		public bool IsDone { get; private set; }

		/// <summary>
		/// _Owner is not kept by this stub; in Unity, a coroutine ends when its owner is destroyed.
		/// </summary>
		internal Coroutine(MonoBehaviour _Owner, IEnumerator _Routine)
		{
			m_Stack.Push(_Routine);
		}

		internal void Stop() { IsDone = true; m_Stack.Clear(); }

		private bool Waiting()
		{
			if (m_Wait is WaitForSeconds) return Time.time < m_WaitUntil;
			if (m_Wait is Coroutine _C) return !_C.IsDone;
			if (m_Wait is WWW _W) return !_W.isDone;
			return false;
		}

		private int m_LastFrame = -1;

		internal void Step()
		{
			if (IsDone || Waiting()) return;
			if (m_LastFrame == Time.frameCount && !AtEndOfFrame) return;
			m_LastFrame = Time.frameCount;
			m_Wait = null;
			while (m_Stack.Count > 0)
			{
				IEnumerator _Top = m_Stack.Peek();
				if (!_Top.MoveNext())
				{
					m_Stack.Pop();
					continue;
				}
				object _Current = _Top.Current;
				if (_Current is IEnumerator _Nested)
				{
					m_Stack.Push(_Nested);
					continue;
				}
				m_Wait = _Current;
				if (_Current is WaitForSeconds _S) m_WaitUntil = Time.time + _S.Seconds;
				if (_Current is Coroutine _C && _C.IsDone) continue;
				return;
			}
			IsDone = true;
		}
	}
}
