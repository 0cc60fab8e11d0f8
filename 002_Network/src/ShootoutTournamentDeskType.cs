using System.Xml.Linq;

/// <summary>
/// A kind of shootout tournament table the server offers (a DESKTYPE node of the login reply's SHOOTOUT list).
/// </summary>
public class ShootoutTournamentDeskType
{
	public int ID;
	public string Name;

	public ShootoutTournamentDeskType(XElement _Node)
	{
		ID = _Node.GetIntAttr("ID");
		Name = _Node.GetStrAttr("NAME", string.Empty);
	}
}
