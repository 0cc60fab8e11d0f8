using UnityEngine;

/// <summary>
/// Shows, when Show is called, the dialogs asked for while they may not be shown (during a game).
/// </summary>
public class DialogManager : MonoBehaviour
{
	public static DialogManager instance { get; private set; }

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	/// <summary>
	/// Opens the dialogs kept: nothing asks to keep one in this version.
	/// </summary>
	public void Show()
	{
	}
}
