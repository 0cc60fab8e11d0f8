/// <summary>
/// A list of tables in rows (see UIBaseTableGridRow); a row knows the grid it is in.
/// </summary>
public class UITableGrid : UINode
{
}
