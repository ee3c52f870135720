/*
 * Holds one player's save record as public lists of string identifiers, two key counters, the last
 * checkpoint and character, and world flags, and moves it in and out of .NET custom serialization.
 * GetObjectData writes every field under a fixed key and turns each list into a string array. The
 * deserialization constructor reads the same keys back and rebuilds the lists. Keys added to the
 * format later are read inside try blocks, so an older record that lacks them still loads with the
 * field's initial value instead of failing. The version written is always CURRENT_VERSION, while a
 * loaded object keeps the version it was stored with in saveVersion.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Game data.
/// This holds important game data for save and load purposes.
/// </summary>
[Serializable]
public class GameData : ISerializable
{
	public string lastCharacterUsed;
	/// <summary>
	/// Stays -1 on a record built with the parameterless constructor; the deserialization
	/// constructor replaces it with the stored version, so it shows which format a loaded record
	/// came from.
	/// </summary>
	public int saveVersion = -1;
	/// <summary>
	/// Each list holds string identifiers; nothing here rejects duplicates, so an id added twice is
	/// stored and saved twice.
	/// </summary>
	public List<string> openedChests = new List<string>();
	public List<string> openedLocks = new List<string>();
	public List<string> canvasVisited = new List<string>();
	public List<string> checkPointsVisited = new List<string>();
	public List<string> doodleCoinsCollected = new List<string>();
	public List<string> coinsCollected = new List<string>();
	public List<string> coinsCollectedBanked = new List<string>();
	public List<string> snailsCollected = new List<string>();
	public List<string> keysCollected = new List<string>();
	public List<string> charactersUnlocked = new List<string>();
	public List<string> dialoguesTriggered = new List<string>();
	public List<string> bossesDefeated = new List<string>();
	public List<string> switchesOn = new List<string>();
	public List<string> createRoomPortals = new List<string>();
	/// <summary>
	/// Nothing in this class derives these counters from keysCollected; they are saved and loaded
	/// as separate ints.
	/// </summary>
	public int dinkyKeyCount;
	public int fancyKeyCount;
	/// <summary>
	/// Starts as an empty string rather than null, so a new record writes an empty string under
	/// this key, while lastCharacterUsed is written as null until it is set.
	/// </summary>
	public string lastCheckPointVisited = string.Empty;

	/// <summary>
	/// These flags default to false, which is also what a record saved before they existed loads
	/// as.
	/// </summary>
	public bool completedWorld = false;
	public bool addedTo100d = false;
	public bool hasPlayedWorld = false;
	public bool hasPlayedWorldArcade = false;

	
	/// <summary>
	/// Under ISerializable only what GetObjectData adds is stored, so this value reaches the save
	/// only through the saveVersion key.
	/// </summary>
	private int CURRENT_VERSION = 1; //increment on save structure change



	/// <summary>
	/// Used for a fresh game: all lists empty, counters zero, flags false, saveVersion -1.
	/// </summary>
	public GameData(){}

	/// <summary>
	/// Called by the formatter when a stored record is read. Field initializers have already run,
	/// so each list starts empty and each flag false before the stored values replace them.
	/// </summary>
	public GameData(SerializationInfo info, StreamingContext ctxt)
	{
		//Get the values from info and assign them to the appropriate properties
		//Load list <string> as string[], then convert to list
		lastCheckPointVisited = info.GetString("lastCheckPointVisited");
		lastCharacterUsed = info.GetString("lastCharacterUsed");
		saveVersion = (int)info.GetValue("saveVersion", typeof(int));
		dinkyKeyCount = (int)info.GetValue("dinkyKeyCount", typeof(int));
		fancyKeyCount = (int)info.GetValue("fancyKeyCount", typeof(int));
		
		// Stored under openedChestsList, not the field name; this key must match the one in
		// GetObjectData, and renaming either side leaves older saves unreadable.
		string[] openedChestsArray = (string[])info.GetValue("openedChestsList", typeof(string[]));
		// The stored array is copied into a new List, so later changes to the list do not alter
		// the deserialized array.
		openedChests = new List<string>(openedChestsArray);

		string[] canvasVisitedArray = (string[])info.GetValue("canvasVisited", typeof(string[]));
		canvasVisited = new List<string>(canvasVisitedArray);

		string[] checkPointsVisitedArray = (string[])info.GetValue("checkPointsVisited", typeof(string[]));
		checkPointsVisited = new List<string>(checkPointsVisitedArray);

		string[] doodleCoinsCollectedArray = (string[])info.GetValue("doodleCoinsCollected", typeof(string[]));
		doodleCoinsCollected = new List<string>(doodleCoinsCollectedArray);
		
		// From here on each key is optional: if GetValue throws because the record predates the
		// key, the field keeps its empty default and that default is added to info under the same
		// key.
		try
		{
			string[] openedLocksArray = (string[])info.GetValue("openedLocks", typeof(string[]));
			openedLocks = new List<string>(openedLocksArray);
		}
		catch 
		{ 
			string[] openedLocksArray = openedLocks.ToArray(); 
			info.AddValue("openedLocks", openedLocksArray);
		}

		try
		{
			string[] charactersUnlockedArray = (string[])info.GetValue("charactersUnlocked", typeof(string[]));
			charactersUnlocked = new List<string>(charactersUnlockedArray);
		}
		catch 
		{ 
			string[] charactersUnlockedArray = charactersUnlocked.ToArray(); 
			info.AddValue("charactersUnlocked", charactersUnlockedArray);
		}

		try
		{
			string[] coinsCollectedArray = (string[])info.GetValue("coinsCollected", typeof(string[]));
			coinsCollected = new List<string>(coinsCollectedArray);
		}
		catch 
		{ 
			string[] coinsCollectedArray = coinsCollected.ToArray(); 
			info.AddValue("coinsCollected", coinsCollectedArray);
		}

		try
		{
			string[] coinsCollectedBankedArray = (string[])info.GetValue("coinsCollectedBanked", typeof(string[]));
			coinsCollectedBanked = new List<string>(coinsCollectedBankedArray);
		}
		catch 
		{ 
			string[] coinsCollectedBankedArray = coinsCollectedBanked.ToArray(); 
			info.AddValue("coinsCollectedBanked", coinsCollectedBankedArray);
		}

		try
		{
			string[] snailsCollectedArray = (string[])info.GetValue("snailsCollected", typeof(string[]));
			snailsCollected = new List<string>(snailsCollectedArray);
		}
		catch 
		{ 
			string[] snailsCollectedArray = snailsCollected.ToArray(); 
			info.AddValue("snailsCollected", snailsCollectedArray);
		}
		
		try
		{
			string[] dialoguesTriggeredArray = (string[])info.GetValue("dialoguesTriggered", typeof(string[]));
			dialoguesTriggered = new List<string>(dialoguesTriggeredArray);
		}
		catch 
		{ 
			string[] dialoguesTriggeredArray = dialoguesTriggered.ToArray(); 
			info.AddValue("dialoguesTriggered", dialoguesTriggeredArray);
		}
		
		try
		{
			string[] bossesDefeatedArray = (string[])info.GetValue("bossesDefeated", typeof(string[]));
			bossesDefeated = new List<string>(bossesDefeatedArray);
		}
		catch 
		{ 
			string[] bossesDefeatedArray = bossesDefeated.ToArray(); 
			info.AddValue("bossesDefeated", bossesDefeatedArray);
		}
		
		try
		{
			string[] switchesOnArray = (string[])info.GetValue("switchesOn", typeof(string[]));
			switchesOn = new List<string>(switchesOnArray);
		}
		catch 
		{ 
			string[] switchesOnArray = switchesOn.ToArray(); 
			info.AddValue("switchesOn", switchesOnArray);
		}

		// Booleans use the same pattern, so a missing key leaves the flag false.
		try
		{
			completedWorld = (bool)info.GetValue("completedWorld", typeof(bool));
		}
		catch 
		{ 
			info.AddValue("completedWorld", completedWorld);
		}

		try
		{
			addedTo100d = (bool)info.GetValue("addedTo100d", typeof(bool));
		}
		catch 
		{ 
			info.AddValue("addedTo100d", addedTo100d);
		}

		try
		{
			hasPlayedWorld = (bool)info.GetValue("hasPlayedWorld", typeof(bool));
		}
		catch 
		{ 
			info.AddValue("hasPlayedWorld", hasPlayedWorld);
		}

		try
		{
			hasPlayedWorldArcade = (bool)info.GetValue("hasPlayedWorldArcade", typeof(bool));
		}
		catch 
		{ 
			info.AddValue("hasPlayedWorldArcade", hasPlayedWorldArcade);
		}
		
		// Lookup is by name, so the order of reads here need not match the order of writes in
		// GetObjectData.
		try
		{
			string[] keysCollectedArray = (string[])info.GetValue("keysCollected", typeof(string[]));
			keysCollected = new List<string>(keysCollectedArray);
		}
		catch 
		{ 
			string[] keysCollectedArray = keysCollected.ToArray(); 
			info.AddValue("keysCollected", keysCollectedArray);
		}
		
		try
		{
			string[] createRoomPortalsArray = (string[])info.GetValue("createRoomPortals", typeof(string[]));
			createRoomPortals = new List<string>(createRoomPortalsArray);
		}
		catch 
		{ 
			string[] createRoomPortalsArray = createRoomPortals.ToArray(); 
			info.AddValue("createRoomPortals", createRoomPortalsArray);
		}
	}

	/// <summary>
	/// Called by the formatter on save. Every list is stored as a string array under the key the
	/// constructor reads; an empty list becomes an empty array, which reads back as an empty list.
	/// </summary>
	public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	{
		//You can use any custom name for your name-value pair. But make sure you
		// read the values with the same name. For ex:- If you write EmpID as "EmployeeID"
		// then you should read the same with "EmployeeID"
		//Turn list into array and save array

		string[] openedChestsArray = openedChests.ToArray();
		info.AddValue("openedChestsList", openedChestsArray);

		string[] openedLocksArray = openedLocks.ToArray();
		info.AddValue("openedLocks", openedLocksArray);

		string[] canvasVisitedArray = canvasVisited.ToArray();
		info.AddValue("canvasVisited", canvasVisitedArray);

		string[] checkPointsVisitedArray = checkPointsVisited.ToArray();
		info.AddValue("checkPointsVisited", checkPointsVisitedArray);

		string[] doodleCoinsCollectedArray = doodleCoinsCollected.ToArray();
		info.AddValue("doodleCoinsCollected", doodleCoinsCollectedArray);

		string[] coinsCollectedArray = coinsCollected.ToArray();
		info.AddValue("coinsCollected", coinsCollectedArray);

		string[] coinsCollectedBankedArray = coinsCollectedBanked.ToArray();
		info.AddValue("coinsCollectedBanked", coinsCollectedBankedArray);

		string[] snailsCollectedArray = snailsCollected.ToArray();
		info.AddValue("snailsCollected", snailsCollectedArray);

		string[] charactersUnlockedArray = charactersUnlocked.ToArray();
		info.AddValue("charactersUnlocked", charactersUnlockedArray);
		
		string[] dialoguesTriggeredArray = dialoguesTriggered.ToArray();
		info.AddValue("dialoguesTriggered", dialoguesTriggeredArray);
		
		string[] bossesDefeatedArray = bossesDefeated.ToArray();
		info.AddValue("bossesDefeated", bossesDefeatedArray);
		
		string[] switchesOnArray = switchesOn.ToArray();
		info.AddValue("switchesOn", switchesOnArray);
	
		string[] keysCollectedArray = keysCollected.ToArray();
		info.AddValue("keysCollected", keysCollectedArray);
		
		string[] createRoomPortalsArray = createRoomPortals.ToArray();
		info.AddValue("createRoomPortals", createRoomPortalsArray);
		
		// Always the current format number, not the loaded saveVersion, so re-saving an old record
		// upgrades its version tag; every optional key is also written, so the next load needs no
		// fallback.
		info.AddValue("saveVersion", CURRENT_VERSION);
		info.AddValue("dinkyKeyCount", dinkyKeyCount);
		info.AddValue("fancyKeyCount", fancyKeyCount);
		info.AddValue("lastCheckPointVisited", lastCheckPointVisited);
		info.AddValue("lastCharacterUsed", lastCharacterUsed);
		info.AddValue("completedWorld", completedWorld);
		info.AddValue("addedTo100d", addedTo100d);
		info.AddValue("hasPlayedWorld", hasPlayedWorld);
		info.AddValue("hasPlayedWorldArcade", hasPlayedWorldArcade);
	
	}
}
