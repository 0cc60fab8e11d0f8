using System;
using UnityEngine;

namespace ResourceManager
{
	/// <summary>
	/// A decoded texture with its format and the callback that frees it when its owner lets it go.
	/// </summary>
	public class TexturePtr
	{
		#region Variables
		private Action<Texture2D> m_OnDestroy;
		#endregion

		public TexturePtr(Texture2D _Texture, TextureFormat _Format, Action<Texture2D> _OnDestroy)
		{
			Texture = _Texture;
			Format = _Format;
			m_OnDestroy = _OnDestroy;
		}

		#region Properties
		public Texture2D Texture { get; private set; }
		public TextureFormat Format { get; private set; }
		#endregion

		/// <summary>
		/// Frees the texture through its callback, once.
		/// </summary>
		public void Destroy()
		{
			if (m_OnDestroy != null && Texture != null)
			{
				m_OnDestroy(Texture);
			}
			m_OnDestroy = null;
			Texture = null;
		}

		#region Callbacks
		/// <summary>
		/// For a texture the program created: destroys it.
		/// </summary>
		public static void DestroyCallback(Texture2D _Texture)
		{
			UnityEngine.Object.Destroy(_Texture);
		}

		/// <summary>
		/// For a texture loaded from Resources: unloads the asset.
		/// </summary>
		public static void UnloadCallback(Texture2D _Texture)
		{
			Resources.UnloadAsset(_Texture);
		}
		#endregion
	}
}
