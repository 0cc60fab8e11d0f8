using System.Xml.Linq;

/// <summary>
/// A kind of sit'n'go tournament table the server offers (a DESKTYPE node of the login reply's SITNGO list).
/// </summary>
public class SitNGoTournamentDeskType
{
	public int ID;
	public string Name;

	public SitNGoTournamentDeskType(XElement _Node)
	{
		ID = _Node.GetIntAttr("ID");
		Name = _Node.GetStrAttr("NAME", string.Empty);
	}
}
