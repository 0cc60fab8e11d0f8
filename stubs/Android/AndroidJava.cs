// Stand-in for the device behind the engine's Java bridge (AndroidJavaClass, AndroidJavaObject, AndroidJavaProxy).
// A Java class name is dispatched to a small C# class marked for it ([JavaClass]) whose public
// members carry the Java names; static calls go to its static members, instance calls to the wrapped object.
// A class or member that the device does not have throws, as the bridge does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string _Message) : base(_Message) { }
	}

	/// <summary>The stand-in device: which C# class answers for which Java class.</summary>
	public static class AndroidDevice
	{
		private static readonly Dictionary<string, Type> s_Classes = new Dictionary<string, Type>();

		internal static Type Resolve(string _JavaClass)
		{
			if (s_Classes.TryGetValue(_JavaClass, out Type _T)) return _T;
			_T = typeof(AndroidDevice).Assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttributes<JavaClassAttribute>().Any(a => a.Name == _JavaClass));
			if (_T == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + _JavaClass);
			s_Classes[_JavaClass] = _T;
			return _T;
		}

		internal static object Invoke(Type _Type, object _Target, string _Method, object[] _Args)
		{
			BindingFlags _Flags = BindingFlags.Public | (_Target == null ? BindingFlags.Static : BindingFlags.Instance);
			MethodInfo _M = _Type.GetMethods(_Flags).FirstOrDefault(m => m.Name == _Method && m.GetParameters().Length == (_Args ?? new object[0]).Length);
			if (_M == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + _Type.Name + "." + _Method);
			return _M.Invoke(_Target, _Args);
		}

		internal static object Read(Type _Type, object _Target, string _Field)
		{
			BindingFlags _Flags = BindingFlags.Public | (_Target == null ? BindingFlags.Static : BindingFlags.Instance);
			FieldInfo _F = _Type.GetField(_Field, _Flags);
			if (_F != null) return _F.GetValue(_Target);
			PropertyInfo _P = _Type.GetProperty(_Field, _Flags);
			if (_P != null) return _P.GetValue(_Target);
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + _Type.Name + "." + _Field);
		}

		internal static T Wrap<T>(object _Value)
		{
			if (_Value == null) return default(T);
			if (typeof(T) == typeof(AndroidJavaObject) && !(_Value is AndroidJavaObject)) return (T)(object)new AndroidJavaObject(_Value);
			return (T)_Value;
		}
	}

	/// <summary>Marks the C# class that answers for a Java class on the stand-in device.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class JavaClassAttribute : Attribute
	{
		public readonly string Name;
		public JavaClassAttribute(string _Name) { Name = _Name; }
	}

	public class AndroidJavaObject : IDisposable
	{
		internal readonly object m_Instance;
		internal readonly Type m_Type;

		internal AndroidJavaObject(object _Instance) { m_Instance = _Instance; m_Type = _Instance.GetType(); }
		protected AndroidJavaObject(Type _Type) { m_Type = _Type; }
		public AndroidJavaObject(string _ClassName, params object[] _Args)
		{
			m_Type = AndroidDevice.Resolve(_ClassName);
			m_Instance = Activator.CreateInstance(m_Type, _Args);
		}

		/// <summary>The C# object behind this Java object (for the stand-in's own classes).</summary>
		public object Instance { get { return m_Instance; } }

		public void Call(string _Method, params object[] _Args) { AndroidDevice.Invoke(m_Type, m_Instance, _Method, _Args); }
		public T Call<T>(string _Method, params object[] _Args) { return AndroidDevice.Wrap<T>(AndroidDevice.Invoke(m_Type, m_Instance, _Method, _Args)); }
		public T Get<T>(string _Field) { return AndroidDevice.Wrap<T>(AndroidDevice.Read(m_Type, m_Instance, _Field)); }
		public void CallStatic(string _Method, params object[] _Args) { AndroidDevice.Invoke(m_Type, null, _Method, _Args); }
		public T CallStatic<T>(string _Method, params object[] _Args) { return AndroidDevice.Wrap<T>(AndroidDevice.Invoke(m_Type, null, _Method, _Args)); }
		public T GetStatic<T>(string _Field) { return AndroidDevice.Wrap<T>(AndroidDevice.Read(m_Type, null, _Field)); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string _ClassName) : base(AndroidDevice.Resolve(_ClassName)) { }
	}

	/// <summary>A C# object handed to Java as an interface implementation; the device calls its methods by name.</summary>
	public class AndroidJavaProxy
	{
		public readonly string javaInterface;
		public AndroidJavaProxy(string _JavaInterface) { javaInterface = _JavaInterface; }

		public virtual object Invoke(string _Method, object[] _Args)
		{
			MethodInfo _M = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == _Method && m.GetParameters().Length == (_Args ?? new object[0]).Length);
			if (_M == null) throw new AndroidJavaException("No such proxy method: " + javaInterface + "." + _Method);
			return _M.Invoke(this, _Args);
		}
	}
}
