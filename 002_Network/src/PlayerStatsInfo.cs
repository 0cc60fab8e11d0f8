/*
 * Holds a player's game counts, read from XML attributes with missing ones taken as zero, and
 * copies them between instances by reflection.
 */
using System;
using System.Reflection;
using System.Xml.Linq;

public class PlayerStatsInfo
{
    public int Games    = 0;
    public int GamesWon = 0;
    
    public PlayerStatsInfo(XElement _PlayerStats)
    {
        Games     = _PlayerStats.GetIntAttr("GAMES",    0);
        GamesWon  = _PlayerStats.GetIntAttr("GAMESWON", 0);
    }

    public PlayerStatsInfo()
    {
    }

    public PlayerStatsInfo Clone()
    {
        PlayerStatsInfo clone = new PlayerStatsInfo();
        clone.CopyFrom(this);
        return clone;
    }

    public PlayerStatsInfo CopyFrom(PlayerStatsInfo _From)
    {
        // Public fields are matched by name between the runtime types of source and target. A
        // source field whose name the target lacks is skipped. Returns this, so Clone can chain.
        Type  playerStatsInfoType  = _From.GetType();
        Type  ownPlayerStatsInfoType = this.GetType();
        
        FieldInfo[] fields = playerStatsInfoType.GetFields();
        foreach (FieldInfo field in fields)
        {
            FieldInfo updateField = ownPlayerStatsInfoType.GetField(field.Name);
            if (updateField == null)
                continue;

            updateField.SetValue(this, field.GetValue(_From));
        }

        return this;
    }
}
