// Stand-in for the device's runtime permissions (com.casino.utils.PermissionManager): a set of granted permissions;
// a request shows no dialog, the stand-in user grants or refuses as UserGrants says, and the result proxy's onResult
// gets the names still ungranted (each as UTF-16 bytes in a java.util.ArrayList), or null when the request is
// interrupted.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Device
{
	[JavaClass("com.casino.utils.PermissionManager")]
	public class PermissionManager
	{
		public static readonly PermissionManager Instance = new PermissionManager();
		public static readonly HashSet<string> Granted = new HashSet<string>();
		/// <summary>The stand-in user's answer to the permission dialog.</summary>
		public static bool UserGrants = true;
		/// <summary>The dialog is dismissed without an answer: the result is null.</summary>
		public static bool Interrupted;

		public bool checkPermissionGranted(string _Permission) { return Granted.Contains(_Permission); }

		public void requestPermissions(string[] _Permissions, AndroidJavaProxy _Result)
		{
			JavaArrayList _Ungranted = null;
			if (!Interrupted)
			{
				if (UserGrants) Granted.UnionWith(_Permissions);
				_Ungranted = new JavaArrayList(_Permissions.Where(p => !Granted.Contains(p)).Select(p => (object)Encoding.Unicode.GetBytes(p)));
			}
			_Result.Invoke("onResult", new object[] { _Ungranted == null ? null : new AndroidJavaObject(_Ungranted) });
		}
	}

	[JavaClass("java.util.ArrayList")]
	public class JavaArrayList
	{
		private readonly List<object> m_Items;
		public JavaArrayList(IEnumerable<object> _Items) { m_Items = _Items.ToList(); }
		public int size() { return m_Items.Count; }
		public object get(int _Index) { return m_Items[_Index]; }
	}
}
