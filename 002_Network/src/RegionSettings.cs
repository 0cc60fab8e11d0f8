using System;
using System.Xml.Linq;
using UnityEngine;
using LinqTools;

/// <summary>
/// Class of RegionedSettings
/// </summary>
public class RegionSettings {
    /// <summary>
    /// Type
    /// </summary>
    public RegionSettingsType Type { get; private set;}

    /// <summary>
    /// Activation button
    /// </summary>
    public KeyCode AcceptButton {
        get { return KeyCode.Return; }
    }

    /// <summary>
    /// Back button
    /// </summary>
    public KeyCode BackButton {
        get { return KeyCode.Escape; }
    }

    /// <summary>
    /// Server response handler
    /// </summary>
    /// <param name="_Node"></param>
    /// <returns>Response result</returns>
    public static RegionSettings Parse(XElement _Node) {
        // A missing node yields Default rather than null, so callers always get an instance.
        if (_Node == null) return new RegionSettings(){Type = RegionSettingsType.Default};

        return new RegionSettings(){
            Type = _Node.GetEnumAttr<RegionSettingsType>("TYPE", RegionSettingsType.Default, false)
        };
    }
}
