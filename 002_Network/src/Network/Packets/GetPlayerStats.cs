/*
 * Parses the server's reply to a player-stats request. ResponseParser reads the /R/R node. A CODE
 * of ERROR copies MSG into ErrorMSG, OK builds the stats from /R/P/PLSTATS and sets IsOK, and any
 * other code changes neither.
 */
using System;
using System.Xml.Linq;
using Core.Network;
using NetPacket;
using UnityEngine;
using Network;

namespace Network.Packets
{
    public class GetPlayerStats : Packet
    {
        /// <summary>
        /// Stays null until an OK response has been parsed.
        /// </summary>
        PlayerStatsInfo m_PlayerStats;
        public PlayerStatsInfo PlayerStats { get { return m_PlayerStats; } }


        public override void ResponseParser( XContainer _Packet )
        {
            try
            {
                var r_node = _Packet.SelectSingleElement ("/R/R");
                // If /R/R is absent, the method returns without setting IsOK or ErrorMSG.
                if (r_node != null)
                {
                    var code = r_node.Attribute ("CODE");
                    if (code != null)
                    {
                        if (code.Value == "ERROR")
                        {
                            ErrorMSG = r_node.GetStrAttr ("MSG");
                        }
                        else
                        if (code.Value == "OK")
                        {
                            m_PlayerStats = new PlayerStatsInfo (_Packet.SelectSingleElement ("/R/P/PLSTATS"));
                            IsOK = true;
                        }
                    }
                    else
                    {
                        // A missing CODE attribute is treated as a malformed reply and handled by
                        // the catch below.
                        throw new Exception ("Error in OBSERVE response format: Cant find 'CODE' attribute in R node");
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, including one thrown while building PlayerStatsInfo, is logged
                // and replaced by a localized generic message. Because IsOK is set only after
                // construction, a throw there leaves IsOK unset.
                Print.LogException(e);
                ErrorMSG = Language.Get ("ERROR_INVALID_RESPONSE_FORMAT");
            }
        }
    }

}
