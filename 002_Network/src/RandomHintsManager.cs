/*
 * Picks localized hint texts at random without repeating one until every eligible hint has been
 * shown. Awake registers hint ids with an availability group and loads the ids already shown from
 * player prefs. GetRandomHint shuffles the ids, returns the first whose group fits the app build
 * and is not yet shown, and marks it shown. The shown set is saved back to prefs when the
 * component is destroyed.
 */
using System;
using System.Collections.Generic;
using AltLinq;


public class RandomHintsManager : Prime31.AbstractManager
{
	private enum Availability
	{
		General,
		Roulettist,
		Pokerist,
		None
	}
	
	private const string AVALIABLE_HINTS_KEY = @"AVALIABLE_HINTS_KEY";
    public static RandomHintsManager instance;

    private HashSet< int >                       m_UserHints             = new HashSet< int >();
    private Dictionary< int, Availability >      m_HintsAvailability     = new Dictionary< int, Availability >();
    private Dictionary< int, int >               m_RandomKeys            = new Dictionary< int, int >();

	static RandomHintsManager()
	{
		Prime31.AbstractManager.initialize(typeof(RandomHintsManager));
	}

	void Awake()
	{
        instance = this;
        // Registers ids 1 to 77 except 6: 1-19 General, 20-45 Pokerist, 46-77 Roulettist.
        for ( int i = 1; i <= 77; ++i )
		{
			if ( i == 6 )
			{
				continue;
			}
			
            if ( i < 20 )
            {
				m_HintsAvailability.Add(i, Availability.General);
			}
            else if ( i < 46 )
			{
				m_HintsAvailability.Add(i, Availability.Pokerist);
			}
			else
			{
				m_HintsAvailability.Add(i, Availability.Roulettist);
			}
		}
		OpenPrefs();
	}

    void OnDestroy()
	{
		SavePrefs();
	}

	void OpenPrefs()
	{
        m_UserHints.Clear();
        try 
        {
            // Prefs hold ids as a comma list with a trailing comma, e.g. "3,12,", and
            // RemoveEmptyEntries drops the empty tail; if one entry fails to parse, the ids read
            // before it stay in the set.
            foreach(string str in PlayerPrefsController.GetString( AVALIABLE_HINTS_KEY, string.Empty ).Split(new [] {','}, StringSplitOptions.RemoveEmptyEntries))
            {
                m_UserHints.Add(int.Parse( str ));
            }
        }
        catch(Exception e)
        {
            Print.LogError("Can't load user hints from playerprefs:\n" + e.ToString());
        }
	}

	void SavePrefs()
	{
		string res = string.Empty;
        foreach(int i in m_UserHints)
		{
			res += i + ",";
		}
		PlayerPrefsController.SetString( AVALIABLE_HINTS_KEY, res );
	}

	void Clear()
	{
        m_UserHints.Clear();
		PlayerPrefsController.DeleteKey( AVALIABLE_HINTS_KEY );
	}

	bool isAvaliable( int _hint )
	{
		Availability availability;

		if ( !m_HintsAvailability.TryGetValue( _hint, out availability ) )
		{
			return false;
		}

		// An id that was never registered is never available.
		return isAvaliable( availability );
	}

	bool isAvaliable( Availability _a )
	{
		switch ( _a )
		{
			case Availability.General:
				return true;

			case Availability.Pokerist:
				return AppConfig.IS_POKER;

			case Availability.Roulettist:
				return AppConfig.IS_ROULETTE;

			case Availability.None:
			default:
				return false;
		}
	}

	public string GetRandomHint ()
	{
        // Each hint gets one random key for this search, so the sort gives a random order.
        var avalibleHints = m_HintsAvailability.ToList();
        m_RandomKeys.Clear();
        foreach ( var item in avalibleHints ) m_RandomKeys[item.Key] = UnityEngine.Random.Range(0, int.MaxValue);
        avalibleHints.Sort(CompareAvailability);

		foreach ( var item in avalibleHints )
		{
			if ( isAvaliable( item.Value ) && !m_UserHints.Contains( item.Key ) )
			{
                ExcludeHint( item.Key );
                // The text key uses the decimal id, e.g. RANDOM_HINT_27.
                return Language.Get("RANDOM_HINT_" + item.Key.ToString("D"));
			}
        }

        if (m_HintsAvailability.Count < 0)
        {
			return string.Empty;
		}

		// Once every eligible hint has been shown, the shown set and its saved key are cleared and
		// the search restarts; the 18 General hints are always available, so the retry returns
		// one.
		Clear();
		return GetRandomHint();
	}

	int CompareAvailability(KeyValuePair<int, Availability> _A, KeyValuePair<int, Availability> _B)
	{
        // Compares the keys the hints got for this search.
        return m_RandomKeys[_A.Key].CompareTo(m_RandomKeys[_B.Key]);
	}

    public void ExcludeHint(int _hintId)
    {
        m_UserHints.Add(_hintId);
    }
}
