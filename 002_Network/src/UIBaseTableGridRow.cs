using System;
using UnityEngine;

/// <summary>
/// A row of a table grid: the table's values in label columns of equal width; a tap on the row (down and up on it) selects it.
/// </summary>
public abstract class UIBaseTableGridRow : UINode
{
	#region Variables
	private const int COLUMNS = 5;

	private UIText[] m_Labels;
	private Action<UIBaseTableGridRow> m_SelectAction;
	#endregion

	#region Properties
	public abstract TableInfo TableInfo { get; set; }

	public override UIEventType SupportEvents
	{
		get { return base.SupportEvents | UIEventType.TouchDown | UIEventType.TouchUp; }
	}
	#endregion

	#region Methods
	public void Create(Rect _Rect, TableInfo _Table, Action<UIBaseTableGridRow> _SelectAction, UITableGrid _TableGrid)
	{
		Create(_Rect);
		m_SelectAction = _SelectAction;
		m_Labels = new UIText[COLUMNS];
		float width = _Rect.width / COLUMNS;
		for (int i = 0; i < COLUMNS; i++)
			m_Labels[i] = UIText.Create(this, "label_" + i, new Rect(i * width, 0, width, _Rect.height), string.Empty, UIRender.GetStyle("table_grid_row_label"));
		TableInfo = _Table;
	}

	protected void SetLabel(int _Index, string _Text)
	{
		m_Labels[_Index].Text = _Text;
	}

	public override void OnProcessEvent(UIEvent _Event)
	{
		base.OnProcessEvent(_Event);
		if (_Event.Type == UIEventType.TouchUp && m_SelectAction != null && RectInWCS.Contains(_Event.Position))
			m_SelectAction(this);
		UseEvent(_Event);
	}
	#endregion
}
