// Stand-in for the Prime31 plug-ins' AbstractManager base: initialize(type) creates, once, a GameObject named after
// the type holding that component, kept across scene loads.
using System;
using UnityEngine;

namespace Prime31
{
	public class AbstractManager : MonoBehaviour
	{
		public static void initialize(Type _Type)
		{
			if (GameObject.Find(_Type.ToString()) != null) return;
			GameObject _Go = new GameObject(_Type.ToString());
			_Go.AddComponent(_Type);
			DontDestroyOnLoad(_Go);
		}
	}
}
