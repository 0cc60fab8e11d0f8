/*
 * Holds a dealer's cards in an array behind a plain get/set property.
 */
using UnityEngine;

public class BlackjackDealer
{
    private CardInfo[] m_Cards;

    public CardInfo[] Cards
    {
        get
        {
            return m_Cards;
        }
        set
        {
            m_Cards = value;
        }
    }
}
