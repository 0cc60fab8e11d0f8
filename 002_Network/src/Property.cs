using System.Linq;
using System.Xml.Linq;
using LinqTools;

/// <summary>
/// Class describes Account property
/// </summary>
public class Property {
    /// <summary>
    /// Property TypeID
    /// </summary>
    public readonly string TypeID;

    /// <summary>
    /// Bought property count
    /// </summary>
    public readonly int BoughtCount;

    /// <summary>
    /// Given property count
    /// </summary>
    public readonly int GivenCount;

    /// <summary>
    /// Constructor
    /// </summary>
    public Property() {
    }
    
	/// <summary>
    /// Constructor
    /// </summary>
    /// <param name="_TypeID">Shop item type identifier</param>
	public Property(string _TypeID) {
        TypeID = _TypeID;
	}

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="_Property">XML &lt;property /&gt; block</param>
    public Property(XElement _Property) {
        // A missing node is a malformed response, so fail loudly instead of returning an empty
        // property.
        if (_Property == null) {
			throw new System.Exception("Error in XML-response format: Node property not found");
		}

        // BOUGHT and GIVEN default to zero when absent; TYPEID has no default here.
        TypeID = _Property.GetStrAttr("TYPEID");
        BoughtCount = _Property.GetIntAttr("BOUGHT", 0);
        GivenCount = _Property.GetIntAttr("GIVEN", 0);
    }

    /// <summary>
    /// Total property count
    /// </summary>
    public int Count {
        // Count is the sum of both sources; for example 3 bought and 2 given gives 5.
        get { return BoughtCount + GivenCount; }
    }

    /// <summary>
    /// Parse property list
    /// </summary>
    /// <param name="_Properties">Enumeration of property nodes</param>
    /// <returns>Argument enumeration parsing result</returns>
    public static Property[] ParseAll(System.Collections.Generic.IEnumerable<XElement> _Properties) {
        // A null enumeration yields an empty array rather than null, so callers can iterate the
        // result directly.
        var properties = new System.Collections.Generic.List<Property>();

        if (_Properties != null) {
            foreach (var p in _Properties) {
                properties.Add(new Property(p));
            }
        }

        return properties.ToArray();
    }


    /// <summary>
    /// Filter properties by shop group
    /// </summary>
    /// <param name="_Property">Property array</param>
    /// <param name="_Group">Shop group reference (<see cref="ShopClass"/>)</param>
    /// <returns>List of properties in passed group</returns>
    public static Property[] GetPropertyByGroup(Property[] _Property, ShopClass _Group) {
        var properties = new System.Collections.Generic.List<Property>();

        if (_Property != null) {
            foreach (var p in _Property) {
                // Properties whose TypeID the shop does not know are dropped from the result, not
                // reported.
                var item = ShopManager.instance.GetItemByTypeID(p.TypeID);
                if (item != null && item.ClassID == _Group.ID) {
                    properties.Add(p);
                }
            }
        }

        return properties.ToArray();
    }

    /// <summary>
    /// Optimized <c>SingleOrDefault</c> method anonimous implementation
    /// </summary>
    /// <param name="_Property">Property list</param>
    /// <param name="_TypeID">TypeID</param>
    /// <returns>Property or a Stub with a zero value for selected TypeID</returns>
    public static Property GetPropertyByTypeID(Property[] _Property, string _TypeID) {
        // The first match wins if the array holds duplicate TypeIDs.
        if (_Property != null) {
            foreach (var p in _Property) {
                if (p.TypeID == _TypeID) {
                    return p;
                }
            }
        }

        // When nothing matches, a fresh stub with zero counts is returned, never null, so Count
        // can be read at once.
        return new Property(_TypeID);
    }
}
