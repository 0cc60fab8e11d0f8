/*
 * Routes table actions (play, create, observe, leave, info requests and quick play) to a
 * TableLoader component chosen by game ID, and queries or switches the table views held by
 * MultiviewManager. Awake registers the loaders attached to the same GameObject and publishes the
 * static instance, which OnDestroy clears. Play and Observe first look for an open view of the
 * same table and, if one exists, only switch to its slot. Otherwise the loader handles the
 * request, and a game with no loader falls back to ExternalApp.OpenTable or an error log.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

[AddComponentMenu("Scripts/Managers/TableManager")]
public class TableManager : MonoBehaviour
{
	// Public members

	public static TableManager instance = null;

    public static TableInfo LastTable { get; set; }

	// Private members

	private Dictionary<GameID, TableLoader> m_Loaders = new Dictionary<GameID, TableLoader>();

	// Overrides

	private void Awake()
	{
		instance = this;

		// Only loaders on this GameObject are found. Those with GameID.INVALID are skipped, and
		// for a repeated ID the first loader wins while later ones are ignored with a warning.
		TableLoader[] Loaders = GetComponents<TableLoader>();

		foreach (TableLoader Loader in Loaders)
		{
			if (Loader.SupportGameID != GameID.INVALID)
			{
				if (!m_Loaders.ContainsKey(Loader.SupportGameID))
				{
					m_Loaders.Add(Loader.SupportGameID, Loader);
				}
				else
				{
					Print.LogWarning("Duplicate table loaders with ID " + Loader.SupportGameID);

					continue;
				}
			}
			else
			{
				Print.LogWarning("Attached unsupported table loader with type " + Loader.GetType());

				continue;
			}
		}
	}
	private void OnDestroy()
	{
		instance = null;
	}

	// Public methods

	public void Play(TableInfo _Table, Action _Return, ExternalApp.Location? _Location = null, Boolean _ChipsDialog = false)
	{
        // When a view already shows a table with the same ID, that view is brought forward and
        // neither the loader nor the external app is called.
        if (SwitchToTableViewIfAvaliable(delegate(Table table)
		{
			return table.Session != null && table.Session.Table != null && table.Session.Table.ID == _Table.ID;
		}))
			return;

		TableLoader Loader = GetLoaderByGameID(_Table.GameID);

		if (Loader != null)
		{
			Loader.Play(_Table, _Return, _ChipsDialog);
		}
		else
		{
			// No loader is registered for this game, so the table is handed to ExternalApp
			// together with _Location.
			ExternalApp.OpenTable(_Table, _Location);
		}
	}
	public void Play(TableInfo _Table, Int32 _Place, Action _Return, ExternalApp.Location? _Location = null, Boolean _ChipsDialog = false)
	{
		if (SwitchToTableViewIfAvaliable(delegate(Table table)
		{
			return table.Session != null && table.Session.Table != null && table.Session.Table.ID == _Table.ID;
		}))
			return;

		TableLoader Loader = GetLoaderByGameID(_Table.GameID);

		if (Loader != null)
		{
            // Same flow as the other Play overload, except that the seat index _Place also reaches
            // the loader.
            Loader.Play(_Table, _Place, _Return, _ChipsDialog);
		}
		else
		{
			ExternalApp.OpenTable(_Table, _Location);
		}
	}
	public void Create(TableInfo _Table, Action _Return, ExternalApp.Location? _Location = null)
	{
		// Unlike Play and Observe, creation does not look for an existing view first.
		TableLoader Loader = GetLoaderByGameID(_Table.GameID);

		if (Loader != null)
		{
			Loader.Create(_Table, _Return);
		}
		else
		{
			ExternalApp.OpenTable(_Table, _Location);
		}
	}
	public void Observe(TableInfo _Table, Action _Return, ExternalApp.Location? _Location = null, Boolean _RequestTableInfo = false)
	{
		if (SwitchToTableViewIfAvaliable(delegate(Table table)
		{
			return table.Session != null && table.Session.Table != null && table.Session.Table.ID == _Table.ID;
		}))
			return;

		TableLoader Loader = GetLoaderByGameID(_Table.GameID);

		if (Loader != null)
		{
			if (_RequestTableInfo)
			{
				// If the info request fails, the table is observed with the info given, and a failed
				// observe shows its error and calls _Return.
				Loader.RequestInfo(_Table, delegate(TableInfo _NewTableInfo)
				{
					// Observes with the refreshed info the loader returned instead of the caller's
					// copy.
					Loader.Observe(_NewTableInfo, _Return);
				}, delegate(string obj)
				{ Loader.Observe(_Table, _Return); });
			}
			else
			{
				Loader.Observe(_Table, _Return);
			}
		}
		else
		{
			ExternalApp.OpenTable(_Table, _Location);
		}
	}

	public void PlayNow(Action _Return, Boolean _SwitchToTableIfAvaiale = true)
	{
        // Reusing an open table is skipped when the caller opts out or multiview is disabled on
        // the account. Any non-tutorial, non-tournament view with a session counts as a match.
        if (_SwitchToTableIfAvaiale && Account.instance.EnableMultiview)
        {
            if (SwitchToTableViewIfAvaliable(delegate(Table table)
            {
                return !table.IsTutorial && table.Session != null && !table.Session.Tournament;
            }))
                return;
        }

		// Quick play uses the app's own game ID, not one taken from a table, and logs an error
		// when no loader is registered for it.
		TableLoader Loader = GetLoaderByGameID(AppConfig.GAME_ID);

		if (Loader != null)
		{
			Loader.PlayNow(_Return);
		}
		else
		{
			Print.LogError("Unsupported play now command for game " + AppConfig.GAME_ID);
		}
	}

	public void StopLoadingTable()
	{
		foreach (KeyValuePair<GameID, TableLoader> Loaders in m_Loaders)
		{
			if (Loaders.Value != null)
			{
				// Stops every coroutine running on each registered loader component.
				Loaders.Value.StopAllCoroutines();
			}
		}
	}
	public void StopAllPlayingTables()
	{
		foreach (MultiviewSlot Slot in Enum.GetValues(typeof(MultiviewSlot)))
		{
			if (Slot == MultiviewSlot.INVALID)
				continue;

			Table Table = MultiviewManager.instance.GetViewInSlot(Slot) as Table;

			// Tutorial tables stay open, and every other table view gets QuitToMenu with the
			// leave-table dialog title and text keys.
			if (Slot != MultiviewSlot.INVALID && Table.IsNotNULL() && !Table.IsTutorial)
			{
				Table.QuitToMenu(false, false, "DIALOG_LEAVE_TABLE_TITLE", "DIALOG_LEAVE_TABLE_TEXT");
			}
		}
	}

	public Boolean HasPlayingTables(Boolean _WherePlayerIsNotObserver = false)
	{
		foreach (MultiviewSlot Slot in Enum.GetValues(typeof(MultiviewSlot)))
		{
			if (Slot != MultiviewSlot.INVALID &&
			   (MultiviewManager.instance.GetViewInSlot(Slot) as Table) != null &&
			   !(MultiviewManager.instance.GetViewInSlot(Slot) as Table).IsTutorial)
			{
				// Without the flag, any non-tutorial table view counts. With it, only a table
				// where GetPlayerByID finds the account's ID counts, so tables that lack the
				// account among their players are passed over.
				if (!_WherePlayerIsNotObserver)
				{
					return true;
				}

				Table Table = MultiviewManager.instance.GetViewInSlot(Slot) as Table;

				if (Table.GetPlayerByID(Account.instance.ID) != null)
				{
					return true;
				}
			}
		}

		return false;
	}

    public IEnumerable<Table> GetPlayingTables()
    {
        // Table views with a session, tutorials excluded.
        return TableManager.instance.GetTableViews(Table => !Table.IsTutorial && Table.Session != null);
    }

	public Boolean HasTableView(TableInfo _Table = null)
	{
		// A null _Table matches any table view, whether or not it has a session.
		return GetTableView(table => _Table == null ||
                                    table.Session != null &&
                                    table.Session.Table != null &&
                                    table.Session.Table.ID == _Table.ID).IsNotNULL();
	}
    public void RequestInfo(TableInfo _Table, Action<TableInfo> _Success, Action<string> _Failed)
    {
        TableLoader Loader = GetLoaderByGameID(_Table.GameID);

        if (Loader != null)
        {
            Loader.RequestInfo(_Table, _Success, _Failed);
        }
        else
        {
            Print.LogError("Unsupported request info command for game " + _Table.GameID);
        }
    }
	public Boolean SwitchViewToAnyPlayingTable()
	{
        // Matches the first view whose session has a table; tutorials are not excluded here.
        return SwitchToTableViewIfAvaliable(x => x.Session != null && x.Session.Table != null);
	}
	public Boolean SwitchToTableViewIfAvaliable(Predicate<Table> _Predicate)
	{
		// Takes the first match in MultiviewManager.Views order and switches to its slot. When
		// nothing matches, it returns false and leaves the current view unchanged.
		Table TableView = GetTableView(_Predicate);

		if (TableView.IsNotNULL())
		{
			MultiviewManager.instance.SwitchToView(TableView.Slot);
			return true;
		}

		return false;
	}

	public void PlayAnyTable()
	{
		if (!SwitchViewToAnyPlayingTable())
		{
			// With nothing to switch to, quick play starts, and its return action instantiates the
			// main menu.
			PlayNow(() =>
			{
				MenuMain.Instantiate();
			});
		}
	}

	public void Leave(TableInfo _Table, Action _Success)
	{
		TableLoader Loader = GetLoaderByGameID(_Table.GameID);

		if (Loader != null)
		{
			Loader.Leave(_Table, _Success);
		}
		else
		{
			Print.LogError("Unsupported request info command for game " + _Table.GameID);
		}
	}

	public Boolean IsSupport(TableInfo _Table)
	{
		return GetLoaderByGameID(_Table.GameID) != null;
	}

    public IEnumerable<Table> GetTableViews(Predicate<Table> _Predicate)
    {
        // The list is built eagerly, so the result is a snapshot that later view changes do not
        // alter.
        List<Table> Result = new List<Table>();

        foreach (var Table in MultiviewManager.instance.Views.OfType<Table>())
        {
            // Entries for which IsNULL is true are skipped before the predicate is called.
            if (Table.IsNULL())
                continue;

            if (!_Predicate(Table))
                continue;

            Result.Add(Table);
        }

        return Result;
    }
    public Table GetTableView(Predicate<Table> _Predicate)
	{
		foreach (var Table in MultiviewManager.instance.Views.OfType<Table>())
		{
			if (Table.IsNULL())
				continue;

			if (!_Predicate(Table))
				continue;

			return Table;
		}

		return null;
	}

	// Private methods
	private TableLoader GetLoaderByGameID(GameID _ID)
	{
		TableLoader Loader = null;

		// TryGetValue leaves Loader null for an unregistered ID, and every caller treats null as
		// an unsupported game.
		m_Loaders.TryGetValue(_ID, out Loader);

		return Loader;
	}
}
