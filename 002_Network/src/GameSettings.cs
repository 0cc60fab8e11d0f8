using UnityEngine;

/// <summary>
/// What the device's graphics can do for the game's rendering.
/// </summary>
public static class GameSettings
{
	/// <summary>
	/// True when the device's graphics have a stencil buffer (masked drawing).
	/// </summary>
	public static bool IsSupportStencilBuffer
	{
		get { return SystemInfo.supportsStencil > 0; }
	}
}
