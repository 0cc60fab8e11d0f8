/*
 * Holds inspector-set target, mock texture, camera, centering flag, rect and scale mode, and runs
 * in edit mode, but defines no methods.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FakeUIImage : MonoBehaviour {
	#region Variables
	[SerializeField]
	private Transform m_Target;
	[SerializeField]
	private Texture2D m_Mock;
	[SerializeField]
	private Camera m_Camera;
	[SerializeField]
	private bool m_Center;
	[SerializeField]
	private Rect m_Rect;
	[SerializeField]
	private ScaleMode m_ScaleMode = ScaleMode.ScaleToFit;
	#endregion
}
