using UnityEngine;

/// <summary>
/// The glowing frame put around a winner's view at a table.
/// </summary>
public class UIWinnerFrame : UINode
{
	public static UIWinnerFrame Create(UINode _Parent, string _ID, Rect _Rect, bool _Visible)
	{
		UIWinnerFrame frame = UITools.CreateObject<UIWinnerFrame>(_Parent, _ID);
		frame.Create(_Rect);
		frame.gameObject.SetActive(_Visible);
		return frame;
	}

	/// <summary>
	/// Removes the frame after the delay in seconds, at once when it is negative.
	/// </summary>
	public void Remove(float _Delay)
	{
		if (_Delay < 0f)
			Remove();
		else
			Destroy(gameObject, _Delay);
	}
}
