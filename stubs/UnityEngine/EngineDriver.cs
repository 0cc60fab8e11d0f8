// Stand-in for the Unity engine's player loop: the frame driver that the host example and the tests call.
// Each frame: Start for new scripts, Update of active enabled scripts, coroutine steps, LateUpdate, end-of-frame
// coroutines, then the objects destroyed during the frame are removed (OnDestroy). Time advances by a fixed step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class EngineDriver
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		private static readonly List<KeyValuePair<Object, float>> s_Destroy = new List<KeyValuePair<Object, float>>();

		/// <summary>Seconds of game time a frame advances.</summary>
		public static float FrameStep = 1f / 30f;
		public static bool QuitRequested { get; internal set; }

		internal static void ScheduleDestroy(Object _Obj, float _Delay)
		{
			s_Destroy.Add(new KeyValuePair<Object, float>(_Obj, Time.time + _Delay));
		}

		internal static void ActiveChanged(GameObject _Go, bool _Active)
		{
			foreach (MonoBehaviour _MB in _Go.GetComponentsInChildren<MonoBehaviour>())
			{
				if (!_MB.enabled) continue;
				if (_Active && !_MB.m_Awoken) _MB.RunAwake();
				else if (_MB.m_Awoken) _MB.CallMessage(_Active ? "OnEnable" : "OnDisable");
			}
		}

		private static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject _Go in Objects.ToArray())
			{
				if (_Go.m_Destroyed || !_Go.activeInHierarchy) continue;
				foreach (Component _C in _Go.m_Components.ToArray())
				{
					if (_C is MonoBehaviour _MB && !_MB.m_Destroyed && _MB.enabled) yield return _MB;
				}
			}
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			Time.BeginFrame(FrameStep);
			foreach (MonoBehaviour _MB in Live())
			{
				if (!_MB.m_Awoken) _MB.RunAwake();
				if (!_MB.m_Started && !_MB.m_Destroyed) { _MB.m_Started = true; _MB.CallMessage("Start"); }
			}
			foreach (MonoBehaviour _MB in Live()) if (_MB.m_Started) _MB.CallMessage("Update");
			foreach (MonoBehaviour _MB in Live())
			{
				foreach (Coroutine _C in _MB.m_Coroutines.ToArray()) if (!_C.AtEndOfFrame) _C.Step();
			}
			foreach (MonoBehaviour _MB in Live()) if (_MB.m_Started) _MB.CallMessage("LateUpdate");
			foreach (MonoBehaviour _MB in Live())
			{
				foreach (Coroutine _C in _MB.m_Coroutines.ToArray()) if (_C.AtEndOfFrame) _C.Step();
				_MB.m_Coroutines.RemoveAll(c => c.IsDone);
			}
			foreach (KeyValuePair<Object, float> _D in s_Destroy.ToArray())
			{
				if (_D.Value > Time.time) continue;
				s_Destroy.Remove(_D);
				_D.Key.DestroyNow();
			}
			Input.EndFrame();
		}

		/// <summary>Runs the given number of frames.</summary>
		public static void Run(int _Frames)
		{
			for (int i = 0; i < _Frames; i++) Step();
		}

		/// <summary>Runs frames until the condition holds or the limit passes; says whether it held.</summary>
		public static bool RunUntil(Func<bool> _Condition, int _MaxFrames = 3000, int _SleepMs = 2)
		{
			for (int i = 0; i < _MaxFrames; i++)
			{
				if (_Condition()) return true;
				Step();
				if (_SleepMs > 0) System.Threading.Thread.Sleep(_SleepMs);
			}
			return _Condition();
		}

		/// <summary>Destroys every object and resets the clock and inputs (a fresh scene).</summary>
		public static void Reset()
		{
			foreach (GameObject _Go in Objects.ToArray()) _Go.DestroyNow();
			Objects.Clear();
			s_Destroy.Clear();
			QuitRequested = false;
			Time.Reset();
			Input.Clear();
		}
	}
}
