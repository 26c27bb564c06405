/*
 * Holds the player's progress as static fields persisted through PlayerPrefsHelper. The progress
 * covers money, experience, levels, the selected gun, bag and map, purchases, stars and flags.
 * ReadPrefs loads every stored field; until it runs, getters return 0, false or null. Most setters
 * update the field, save it under a fixed key and raise a matching event. UI such as
 * WeaponSelectionPanel subscribes to these events to refresh.
 */
using System;
using UnityEngine;

public static class BraviLinetting {
    public delegate void ChangeGameSettingsEvent();
    /// <summary>
    /// Every event starts with an empty delegate, so raising it with no subscribers does not throw.
    /// </summary>
    public static event ChangeGameSettingsEvent MoneyChanged = delegate(){};
    public static event ChangeGameSettingsEvent ExpirienceChanged = delegate(){};
    public static event ChangeGameSettingsEvent MoneyLevelChanged = delegate(){};
    public static event ChangeGameSettingsEvent ExpirienceLevelChanged = delegate(){};
    public static event ChangeGameSettingsEvent GunChanged = delegate(){};
    public static event ChangeGameSettingsEvent BagChanged = delegate(){};
    public static event ChangeGameSettingsEvent MapChanged = delegate(){};
    public static event ChangeGameSettingsEvent ThisChanged = delegate(){};
    public static event ChangeGameSettingsEvent OpenChanged = delegate(){};
    public static event ChangeGameSettingsEvent OpenMap = delegate(){};
    public static event ChangeGameSettingsEvent InfinityEnergyChanged = delegate(){};
	

	private static int type;
	public static int Type{ get{return type;}}
	
	private static int parameter;
	public static int Parameter{ get{return parameter;}}
	
	private static int winMoney;
	public static int WinMoney{ get{return winMoney;}}
	
	private static int money;
	public static int Money{ get{return money;}}
	
	private static int expirience;
	public static int Expirience{ get{return expirience;}}
	
	private static int moneyLevel;
	public static int MoneyLevel{ get{return moneyLevel;}}
	
	private static int expirienceLevel;
	public static int ExpirienceLevel{ get{return expirienceLevel;}}
	
	private static int gun;
	public static int Gun{ get{return gun;}}
	
	private static int bag;
	public static int Bag{ get{return bag;}}
	
	private static int map;
	public static int Map{ get{return map;}}
	
	private static int thisLevel;
	public static int ThisLevel{ get{return thisLevel;}}
	
	private static int openLevel;
	public static int OpenLevel{ get{return openLevel;}}
	
	private static string buyWeaponsKey;
	public static string BuyWeaponsKey{ get{return buyWeaponsKey;}}
	
	private static string buyWeaponsValue;
	public static string BuyWeaponsValue{ get{return buyWeaponsValue;}}

	private static bool tutorialComplite;
	public static bool TutorialComplite{ get{return tutorialComplite;}}
	
	private static bool infinityEnergy;
	public static bool InfinityEnergy{ get{return infinityEnergy;}}
	
	private static bool inApp;
	public static bool InApp{ get{return inApp;}}

    /// <summary>
    /// Unlike the other fields, the menu state is kept only in memory and never saved.
    /// </summary>
    private static TemplateMenuUI.NMenuState state;
    public static TemplateMenuUI.NMenuState State{ get{return state;} set{state = value;}}

    public static void BuyInfinityEnergy (bool value) {
        infinityEnergy = value;
        PlayerPrefsHelper.SetBool("infinityEnergy", value);
        InfinityEnergyChanged();
    }

    /// <summary>
    /// Saves the flag but raises no event, like Tutorial and the level type, parameter and
    /// win-money setters.
    /// </summary>
    public static void SetAnApp (bool value) {
        inApp = value;
        PlayerPrefsHelper.SetBool("inApp", value);
    }

	public static void Tutorial(bool value) {
		tutorialComplite = value;
		PlayerPrefsHelper.SetBool("tutorial", value);
	}
		
    public static void SetMoney (int value) {
        money = value;
        PlayerPrefsHelper.SetInt("money", value);
        MoneyChanged();
    }

    public static void SetExpirience (int value) {
        expirience = value;
        PlayerPrefsHelper.SetInt("expirience", value);
        ExpirienceChanged();
    }

    public static void SetMoneyLevel (int value) {
        moneyLevel = value;
        PlayerPrefsHelper.SetInt("moneyLevel", value);
        MoneyLevelChanged();
    }

    public static void SetExpirienceLevel (int value) {
        expirienceLevel = value;
        PlayerPrefsHelper.SetInt("expirienceLevel", value);
        ExpirienceLevelChanged();
    }

    public static void SetGun (int value) {
        gun = value;
        PlayerPrefsHelper.SetInt("gun", value);
        GunChanged();
    }

    public static void SetBag (int value) {
        bag = value;
        PlayerPrefsHelper.SetInt("bag", value);
        BagChanged();
    }

    public static void SetMap (int value) {
        map = value;
        PlayerPrefsHelper.SetInt("map", value);
        MapChanged();
    }

    public static void SetThisLevel (int value) {
        thisLevel = value;
        PlayerPrefsHelper.SetInt("thisLevel", value);
        ThisChanged();
    }

    public static void SetOpenLevel (int value) {
        openLevel = value;
        PlayerPrefsHelper.SetInt("openLevel", value);
        OpenChanged();
    }
	
	/// <summary>
	/// Purchase records are plain strings under caller-chosen keys. This and SetBuyBags write the
	/// same store that GetBuyMap reads, so any of these getters can check a purchase.
	/// </summary>
	public static void SetBuyWeaponst(string key, string value){
		PlayerPrefsHelper.SetString(key, value);
	}
	
	/// <summary>
	/// A key that was never written reads back as an empty string.
	/// </summary>
	public static string GetBuyWeaponst(string key){
		return PlayerPrefsHelper.GetString(key,"");
	}

	public static void SetBuyBags(string key, string value){
		PlayerPrefsHelper.SetString(key, value);
	}

	public static void SetBuyMap(string key, string value){
		PlayerPrefsHelper.SetString(key, value);
		// Only map purchases raise an event; weapon and bag purchases are saved silently.
		OpenMap();
	}

    public static void SetTypeLevel(int value) {
        type = value;
        PlayerPrefsHelper.SetInt("TypeLevel",value);
    }

    public static void SetParameterLevel(int value) {
        parameter = value;
        PlayerPrefsHelper.SetInt("ParameterLevel",value);
    }

    public static void SetWinMonyLevel(int value) {
        winMoney = value;
        PlayerPrefsHelper.SetInt("winMoney",value);
    }
	
	public static string GetBuyMap(string key){
		return PlayerPrefsHelper.GetString(key,"");
	}
		
	public static void SetStars(string key,int value){
		PlayerPrefsHelper.SetInt(key, value);
	}
	
	/// <summary>
	/// Stars default to 0 for a key that was never saved.
	/// </summary>
	public static int GetStars(string key){
		return PlayerPrefsHelper.GetInt(key,0);
	}

	/// <summary>
	/// Stores the given key itself as a value under the fixed name "namestars".
	/// </summary>
	public static void SetStarsName(string key){
		PlayerPrefsHelper.SetString("namestars",key);
	}
	
	public static string GetStarsName(){
		return PlayerPrefsHelper.GetString("namestars","");
	}

    /// <summary>
    /// Loads saved values without raising any change events, so UI that is already shown must
    /// refresh on its own.
    /// </summary>
    public static void ReadPrefs() {
        money = PlayerPrefsHelper.GetInt("money", 0);
        expirience = PlayerPrefsHelper.GetInt("expirience", 0);
        moneyLevel = PlayerPrefsHelper.GetInt("moneyLevel", 0);
        expirienceLevel = PlayerPrefsHelper.GetInt("expirienceLevel", 0);
        gun = PlayerPrefsHelper.GetInt("gun", 0);
        bag = PlayerPrefsHelper.GetInt("bag", 0);
        map = PlayerPrefsHelper.GetInt("map", 0);
        thisLevel = PlayerPrefsHelper.GetInt("thisLevel", 0);
        openLevel = PlayerPrefsHelper.GetInt("openLevel", 0);
		tutorialComplite = PlayerPrefsHelper.GetBool("tutorial");
        inApp = PlayerPrefsHelper.GetBool("inApp");
        type = PlayerPrefsHelper.GetInt("TypeLevel", 0);
        parameter = PlayerPrefsHelper.GetInt("ParameterLevel", 0);
        winMoney = PlayerPrefsHelper.GetInt("winMoney", 0);
        infinityEnergy = PlayerPrefsHelper.GetBool("infinityEnergy");
    }
}
