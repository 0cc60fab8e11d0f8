using LinqTools;

/// <summary>
/// Player reservation structure
/// </summary>
public class ReservedPlace {
    /// <summary>
    /// ID of the player which reserved the place
    /// </summary>
    public ulong PlayerID;

    /// <summary>
    /// ID of the reserved place
    /// </summary>
    public int PlaceID;

    public ReservedPlace() {
    
    }

    public ReservedPlace(ulong _PlayerID, int _PlaceID) {
        PlayerID = _PlayerID;
        PlaceID  = _PlaceID;
    }

    /// <summary>
    /// Returns a separate instance, so changing the copy leaves the original unchanged.
    /// </summary>
    public ReservedPlace Clone() {
        return new ReservedPlace(PlayerID, PlaceID);
    }

}
