// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, ScriptableObject). Not the engine: it keeps a hierarchy of named objects and
// runs the script messages (Awake, OnEnable, Start, Update, OnDestroy, ...) the way the engine orders them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string m_Name;
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		/// <summary>Like the engine, a destroyed object compares equal to null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool _ANull = ReferenceEquals(a, null) || a.m_Destroyed;
			bool _BNull = ReferenceEquals(b, null) || b.m_Destroyed;
			if (_ANull || _BNull) return _ANull && _BNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static void Destroy(Object _Obj) { Destroy(_Obj, 0f); }
		public static void Destroy(Object _Obj, float _Delay) { if (!ReferenceEquals(_Obj, null)) EngineDriver.ScheduleDestroy(_Obj, _Delay); }
		/// <summary>
		/// Does nothing in this stub; Unity keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object _Obj) { }

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject _Go in EngineDriver.Objects.ToArray())
			{
				// Inactive objects are searched too, unlike Unity, whose FindObjectOfType skips
				// inactive objects.
				if (_Go.m_Destroyed) continue;
				if (_Go is T t) return t;
				T _C = _Go.GetComponent<T>();
				if (_C != null) return _C;
			}
			return null;
		}

		internal virtual void DestroyNow() { m_Destroyed = true; }
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		private bool m_ActiveSelf = true;
		public Transform transform { get; private set; }

		public GameObject(string _Name)
		{
			name = _Name;
			transform = new Transform();
			transform.Attach(this);
			m_Components.Add(transform);
			EngineDriver.Objects.Add(this);
		}
		public GameObject(string _Name, params Type[] _Components) : this(_Name)
		{
			foreach (Type _T in _Components) AddComponent(_T);
		}

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return m_ActiveSelf && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool _Value)
		{
			if (m_ActiveSelf == _Value) return;
			bool _Was = activeInHierarchy;
			m_ActiveSelf = _Value;
			if (_Was != activeInHierarchy) EngineDriver.ActiveChanged(this, activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type _Type)
		{
			Component _C = (Component)Activator.CreateInstance(_Type, true);
			// As the engine's serialization does, serialized arrays a script leaves null start empty.
			for (Type _T = _Type; _T != null; _T = _T.BaseType)
				foreach (FieldInfo _F in _T.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (_F.FieldType.IsArray && _F.GetValue(_C) == null && (_F.IsPublic || _F.IsDefined(typeof(SerializeField), false)))
						_F.SetValue(_C, Array.CreateInstance(_F.FieldType.GetElementType(), 0));
			_C.Attach(this);
			m_Components.Add(_C);
			if (_C is MonoBehaviour _MB && activeInHierarchy) _MB.RunAwake();
			return _C;
		}

		public T GetComponent<T>() { return m_Components.Where(c => !c.m_Destroyed).OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>()
		{
			T _C = GetComponent<T>();
			if (_C != null) return _C;
			foreach (Transform _Child in transform.Children)
			{
				_C = _Child.gameObject.GetComponentInChildren<T>();
				if (_C != null) return _C;
			}
			return default(T);
		}
		public T[] GetComponentsInChildren<T>()
		{
			List<T> _List = new List<T>(GetComponents<T>());
			foreach (Transform _Child in transform.Children) _List.AddRange(_Child.gameObject.GetComponentsInChildren<T>());
			return _List.ToArray();
		}

		/// <summary>Calls the named method on every script of this object (by reflection, as the engine does).</summary>
		public void SendMessage(string _Method, object _Value = null)
		{
			foreach (Component _C in m_Components.ToArray())
			{
				MethodInfo _M = _C.GetType().GetMethod(_Method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// A script without the method is passed over silently, and so is a message that no
				// script takes, unlike Unity, whose default RequireReceiver option logs an error
				// when nothing receives it.
				if (_M == null) continue;
				_M.Invoke(_C, _M.GetParameters().Length == 0 ? null : new object[] { _Value });
			}
		}

		public static GameObject Find(string _Name)
		{
			// The whole name is compared, so a name with slashes is not read as a hierarchy path
			// as Unity reads it.
			return EngineDriver.Objects.FirstOrDefault(g => !g.m_Destroyed && g.activeInHierarchy && g.name == _Name);
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			foreach (Transform _Child in transform.Children.ToArray()) _Child.gameObject.DestroyNow();
			foreach (Component _C in m_Components.ToArray()) _C.DestroyNow();
			m_Destroyed = true;
			transform.SetParent(null);
			EngineDriver.Objects.Remove(this);
		}
	}

	public class Component : Object
	{
		private GameObject m_GameObject;
		internal void Attach(GameObject _Go) { m_GameObject = _Go; }

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }
		public override string name { get { return m_GameObject == null ? base.name : m_GameObject.name; } set { if (m_GameObject != null) m_GameObject.name = value; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			m_Destroyed = true;
			if (m_GameObject != null) m_GameObject.m_Components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		private bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour _MB && gameObject != null && gameObject.activeInHierarchy && _MB.m_Awoken)
					_MB.CallMessage(value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

		internal void RunAwake()
		{
			if (m_Awoken) return;
			m_Awoken = true;
			CallMessage("Awake");
			if (enabled && !m_Destroyed) CallMessage("OnEnable");
		}

		internal bool CallMessage(string _Name)
		{
			for (Type _T = GetType(); _T != null && _T != typeof(MonoBehaviour); _T = _T.BaseType)
			{
				MethodInfo _M = _T.GetMethod(_Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (_M == null) continue;
				object _R = _M.Invoke(this, null);
				if (_R is IEnumerator _E) StartCoroutine(_E);
				return true;
			}
			return false;
		}

		public Coroutine StartCoroutine(IEnumerator _Routine)
		{
			Coroutine _C = new Coroutine(this, _Routine);
			m_Coroutines.Add(_C);
			_C.Step();
			return _C;
		}
		public Coroutine StartCoroutine(string _Method)
		{
			MethodInfo _M = GetType().GetMethod(_Method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Coroutine _C = StartCoroutine((IEnumerator)_M.Invoke(this, null));
			_C.MethodName = _Method;
			return _C;
		}
		public void StopCoroutine(string _Method) { foreach (Coroutine _C in m_Coroutines.Where(c => c.MethodName == _Method).ToArray()) StopCoroutine(_C); }
		public void StopCoroutine(Coroutine _Routine) { if (_Routine != null) { _Routine.Stop(); m_Coroutines.Remove(_Routine); } }
		public void StopAllCoroutines() { foreach (Coroutine _C in m_Coroutines.ToArray()) StopCoroutine(_C); }

		public void InvokeRepeating(string _Method, float _Delay, float _Rate) { StartCoroutine(InvokeRoutine(_Method, _Delay, _Rate)); }

		private IEnumerator InvokeRoutine(string _Method, float _Delay, float _Rate)
		{
			if (_Delay > 0) yield return new WaitForSeconds(_Delay);
			do
			{
				CallMessage(_Method);
				if (_Rate < 0) yield break;
				yield return new WaitForSeconds(_Rate);
			} while (true);
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			StopAllCoroutines();
			if (m_Awoken)
			{
				if (enabled && gameObject != null && gameObject.activeInHierarchy) CallMessage("OnDisable");
				CallMessage("OnDestroy");
			}
			base.DestroyNow();
		}
	}

	public class Transform : Component, IEnumerable
	{
		private Transform m_Parent;
		internal readonly List<Transform> Children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return m_Parent; } set { SetParent(value); } }

		public void SetParent(Transform _Parent) { SetParent(_Parent, true); }
		/// <summary>
		/// The second argument is ignored and the local position is kept as is, unlike Unity, which
		/// with true adjusts it so the world position stays.
		/// </summary>
		public void SetParent(Transform _Parent, bool _WorldPositionStays)
		{
			if (m_Parent != null) m_Parent.Children.Remove(this);
			m_Parent = _Parent;
			if (_Parent != null) _Parent.Children.Add(this);
		}

		public void SetAsFirstSibling() { if (m_Parent != null) { m_Parent.Children.Remove(this); m_Parent.Children.Insert(0, this); } }

		public Vector3 position
		{
			// Parents add only their position here; Unity also applies the parents' rotation and
			// scale.
			get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
			set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
		}
		/// <summary>
		/// A field of its own, not tied to localRotation, unlike Unity, where eulerAngles reads and
		/// writes the rotation.
		/// </summary>
		public Vector3 eulerAngles;

		public void Rotate(float _X, float _Y, float _Z) { eulerAngles = eulerAngles + new Vector3(_X, _Y, _Z); }

		public IEnumerator GetEnumerator() { return Children.ToArray().GetEnumerator(); }
	}

	public class ScriptableObject : Object { }
}
