using System;
using UnityEngine;

/// <summary>
/// The named sound effects of a scene.
/// </summary>
public class SoundStore : MonoBehaviour
{
	/// <summary>
	/// A named effect clip with its volume.
	/// </summary>
	[Serializable]
	public class SfxAsset
	{
		public string Name;
		public AudioClip Clip;
		public float Volume = 1f;

		/// <summary>
		/// Plays the clip through SoundManager at the given volume, at its own when negative.
		/// </summary>
		public void PlaySfx2D(float _Volume)
		{
			SoundManager.instance.PlaySfx2D(Clip, _Volume >= 0f ? _Volume : Volume);
		}
	}
}
