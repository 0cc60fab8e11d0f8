/*
 * Checks the battery level every ten seconds and shows a warning dialog at 10% or less, with a
 * critical variant at 2% or less; a level of zero or below counts as OK.
 */
using UnityEngine;

public class BatteryStatusManager : MonoBehaviour
{
    private enum BatteryState
    {
        OK,
        Low,
        Critical
    }

    private const float BATTERY_LOW = 0.1f;
    private const float BATTERY_CRITICAL = 0.02f;

    private BatteryState m_State;

    // dialog message
    private UINode m_Dialog;
    
    private BatteryState State
    {
        get{ return m_State; }
        set
        {
            // Returning early on an unchanged state keeps the same dialog across polls; on any
            // change the old dialog is removed first, and OK shows none.
            if( value == m_State ) return;
            
            m_State = value;
            
            if (m_Dialog.IsNotNULL())
                m_Dialog.Remove();
            
            switch( m_State )
            {
                case BatteryState.Low:
                    m_Dialog = UIBatteryWarning.Instantiate(false);
                    break;
                case BatteryState.Critical:
                    m_Dialog = UIBatteryWarning.Instantiate(true);
                    break;
            }
        }
    }

    void Awake()
    {
        InvokeRepeating("CheckBatteryStatus", 0, 10);
    }

    private void CheckBatteryStatus()
    {
        float chargeLevel = HWUtils.getChargeLevel();

        if( chargeLevel <= BATTERY_CRITICAL && chargeLevel > 0)
        {
            State = BatteryState.Critical;
        }
        else if( chargeLevel <= BATTERY_LOW && chargeLevel > 0)
        {
            State = BatteryState.Low;
        }
        else
        {
            State = BatteryState.OK;
        }
    }
}
