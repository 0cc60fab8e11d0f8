using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of named styles, loaded from Resources.
/// </summary>
public class UISkin : ScriptableObject
{
	#region Variables
	public UIStyle[]						Styles = new UIStyle[0];
	private Dictionary<string, UIStyle>		m_ByName;
	#endregion

	/// <summary>
	/// The style of the given name, or null when the skin has none.
	/// </summary>
	public UIStyle GetStyle(string _Name)
	{
		if (m_ByName == null)
		{
			m_ByName = new Dictionary<string, UIStyle>();
			foreach (UIStyle style in Styles)
				m_ByName[style.Name] = style;
		}
		UIStyle result;
		return m_ByName.TryGetValue(_Name ?? string.Empty, out result) ? result : null;
	}
}
