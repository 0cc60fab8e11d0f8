/*
 * A grid row that displays one poker table: Create builds the row under a group node and passes it
 * the rect, table, select callback and grid, and assigning TableInfo fills its five labels.
 */
using UnityEngine;

public class UIPokerTableGridRow : UIBaseTableGridRow
{
	#region Internals
	private PokerTableInfo m_TableInfo;
	#endregion

	#region Functions
	public static UIPokerTableGridRow Create(UINode _Group, string _ID, Rect _Rect, TableInfo _Table, UITableGrid _TableGrid, System.Action<UIBaseTableGridRow> _SelectAction = null)
	{
		UIPokerTableGridRow row = UITools.CreateObject<UIPokerTableGridRow>(_Group, _ID);
		row.Create(_Rect, _Table, _SelectAction, _TableGrid);
		return row;
	}
	#endregion

	#region Properties
	public override TableInfo TableInfo
	{
		get
		{
			return this.m_TableInfo;
		}
		set
		{
			// A table of any other TableInfo type casts to null, so the field is cleared, a
			// warning is logged and the labels keep their old text.
			this.m_TableInfo = value as PokerTableInfo;

			if (this.m_TableInfo == null)
			{
				Print.LogWarning("Table is null or isn't PokerTableInfo: " + value);
				return;
			}

			if (this.m_TableInfo != null)
			{
				SetLabel(0, m_TableInfo.BlindsToString());
				SetLabel(1, m_TableInfo.Buyin.ToString());
				SetLabel(2, string.Format("${0}", Utility.CashToCompactString(m_TableInfo.AveragePot)));
				// Seated count over capacity, e.g. 3 players at 6 places shows "3/6".
				SetLabel(3, string.Format("{0}/{1}", m_TableInfo.Players.Length, m_TableInfo.Places));
				SetLabel(4, m_TableInfo.SpeedToString());
			}
		}
	}
	#endregion
}
