using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class FactionEntry
{
	public FactionMgr.FactionId id1;
	public FactionMgr.FactionId id2;
	public int rating;

	public FactionEntry(FactionMgr.FactionId id1, FactionMgr.FactionId id2, int rating)
	{
		this.id1 = id1;
		this.id2 = id2;
		this.rating = rating;
	}

	/// <summary>
	/// Order-insensitive, so each faction pair maps to a single entry whichever way it is asked.
	/// </summary>
	public bool isMatch(FactionMgr.FactionId id1, FactionMgr.FactionId id2)
	{
		if (this.id1 == id1 && this.id2 == id2)
			return true;
		if (this.id1 == id2 && this.id2 == id1)
			return true;
		return false;
	}
}

public class FactionMgr : MonoBehaviour
{
	// there are two types of factions:
	// 1. the factions which appear as a setting when you create an actor 
	// 2. the factions which are used as actors enter/exit states in game play
	// its easier to just have one list of factions
	public enum FactionId {	NONE,
		PLAYER, ENEMY, // these are faction levels
		// default factions include
		// callaheim, taryn ridge, and any other named settlements
		CALLAHEIM_LAW, TARYN_RIDGE_LAW, ELVEN_LAW, // these are law enforcement factions
		HOUSE1, HOUSE2, // houses are just rewards
		GUILD1, GUILD2, // guilds include access to training or crafting services etc.
		CRIMINAL, }; // not sure whats the diff between enemy and criminal

	public static FactionMgr instance;
	public FactionEntry[] defaultEntries;
	protected List<FactionEntry> listEntries = new List<FactionEntry>();

	public static int MAX_FACTION_RATING = 100;
	public static int MIN_FACTION_RATING = -100;

	// these are hard code values that dont really match what we have initialized the game with
	public static int RATING_FACTION_HOSTILE = -10;

	public static FactionId convertFactionId(string s)
	{
		// Throws on any name that is not a FactionId member.
		return (FactionId)Enum.Parse(typeof(FactionId), s);
	}

	public static string getFactionDesc(FactionId factionId)
	{
		if (factionId == FactionId.CALLAHEIM_LAW)
			return "Callaheim";
		else if (factionId == FactionId.TARYN_RIDGE_LAW)
			return "Taryn Ridge";
		else if (factionId == FactionId.ELVEN_LAW)
			return "Elven Law";
		return string.Empty;
	}

	public FactionId findCrimeWitnessFaction()
	{
		if (PlayerInterface.instance.currentActor.isSneaking)
		{
			return FactionId.NONE;
		}

		// The search covers actor-layer colliders within 30 units. Sneaking is never witnessed at
		// all.
		Collider[] arrCollider = Physics.OverlapSphere(PlayerInterface.instance.currentActor.myTransform.position, 30f, MyGameMgr.layerMaskActor);
		for (int i = 0; i < arrCollider.Length; i++)
		{
			// Assumes every collider on the actor layer carries a GameActor. The first qualifying
			// witness found decides the faction.
			GameActor actor = arrCollider[i].GetComponent<GameActor>();
			if (isLawFaction(actor.primaryFaction) && !actor.isDead)
			{
				// A witness counts if it has line of sight within 30 units, or is within 10 units
				// even without sight.
				if (actor.isInViewWithRaycast(PlayerInterface.instance.currentActor.myTransform.position, 30f) || 
				    actor.isInRangePosition(PlayerInterface.instance.currentActor.myTransform.position, 10f))
				{
					if (Application.isEditor)
						Debug.Log("Spotted by " + actor.name);

					// HACK
					return actor.primaryFaction;
				}
			}
		}

		return FactionId.NONE;
	}

	public static bool isLawFaction(FactionId factionId)
	{
		if (factionId == FactionId.CALLAHEIM_LAW)
			return true;
		else if (factionId == FactionId.TARYN_RIDGE_LAW)
			return true;
		else if (factionId == FactionId.ELVEN_LAW)
			return true;
		return false;
	}

	private void Awake()
	{
		instance = this;
		reset();
	}

	// this is used to find whether an attack is valid, ie. are these attacker and target hostile
	public bool isFactionHostile(FactionId id1, FactionId id2)
	{
		// if either faction is not assigned
		if (id1 == FactionId.NONE || id2 == FactionId.NONE)
			return false;

		int r = getFactionRating(id1, id2);

		// The hostility cutoff is -10 or lower. Unknown pairs start at 0, so they are not hostile.
		if (r <= RATING_FACTION_HOSTILE)
			return true;
		return false;
	}

	// modifies the faction by adding a value
	public void modifyFactionRating(FactionId id1, FactionId id2, int value)
	{
		// if either faction is not assigned
		if (id1 == FactionId.NONE || id2 == FactionId.NONE)
			return;

		FactionEntry entry = getFactionEntry(id1, id2);
		entry.rating += value;
		// Ratings are kept within -100 to 100. For example, 95 plus 20 is stored as 100.
		entry.rating = Mathf.Clamp(entry.rating, MIN_FACTION_RATING, MAX_FACTION_RATING);
	}

	public void setFactionRating(FactionId id1, FactionId id2, int value)
	{
		// if either faction is not assigned
		if (id1 == FactionId.NONE || id2 == FactionId.NONE)
			return;

		FactionEntry entry = getFactionEntry(id1, id2);
		entry.rating = value;
		entry.rating = Mathf.Clamp(entry.rating, MIN_FACTION_RATING, MAX_FACTION_RATING);
	}

	public int getFactionRating(FactionId id1, FactionId id2)
	{
		// if either faction is not assigned
		if (id1 == FactionId.NONE || id2 == FactionId.NONE)
			return 0;

		// Reading an unknown pair creates and stores a zero entry, so lookups grow the list and
		// those entries get saved.
		FactionEntry entry = getFactionEntry(id1, id2);
		return entry.rating;
	}

	protected FactionEntry getFactionEntry(FactionId id1, FactionId id2)
	{
		foreach (FactionEntry entry in listEntries)
		{
			if (entry.isMatch(id1, id2))
			{
				return entry;
			}
		}

		// lazy create
		FactionEntry newEntry = new FactionEntry(id1, id2, 0);
		listEntries.Add(newEntry);
		return newEntry;
	}
	
	public void reset()
	{
		// defaultEntries is applied after clearing, and later duplicates of a pair overwrite
		// earlier ones.
		listEntries.Clear();

		// init default values
		for (int i = 0; i < defaultEntries.Length; i++)
		{
			setFactionRating(defaultEntries[i].id1, defaultEntries[i].id2, defaultEntries[i].rating);
		}
	}

	protected static string PROP_ENTRY_COUNT = "FactionCount";

	protected string getDataId(int index, string suffix)
	{
		// Keys look like "Faction.3.r". Save and load must use the same index order and suffixes.
		return "Faction." + index + "." + suffix;
	}

	public void saveData(DataTable dt)
	{
		dt.setInt(PROP_ENTRY_COUNT, listEntries.Count);

		LogMgr.log(LogMgr.LogLevel.DEFAULT, MyGameMgr.LOG_DATA, "saving " + listEntries.Count + " faction entries");
		int i = 0;
		foreach (FactionEntry entry in listEntries)
		{
			dt.setInt(getDataId(i, "id1"), (int)entry.id1);
			dt.setInt(getDataId(i, "id2"), (int)entry.id2);
			dt.setInt(getDataId(i, "r"), entry.rating);
			i++;
		}
	}
	
	public void loadData(DataTable dt)
	{
		int cnt = dt.getInt(PROP_ENTRY_COUNT, 0);
		LogMgr.log(LogMgr.LogLevel.DEFAULT, MyGameMgr.LOG_DATA, "loading " + cnt + " faction entries");

		// Loading overwrites or adds entries but does not clear first, so entries from before
		// loading are kept unless reset was called.
		for (int i = 0; i < cnt; i++)
		{
			// Stored ints are cast back to FactionId without checks, so reordering the enum
			// changes what saved data means.
			FactionId id1 = (FactionId)dt.getInt(getDataId(i, "id1"));
			FactionId id2 = (FactionId)dt.getInt(getDataId(i, "id2"));
			int r = dt.getInt(getDataId(i, "r"));
			setFactionRating(id1, id2, r);
		}
	}
}
