// Stands in for the game's analytics service (Voronki): each event is written to the log and
// nothing else is kept.
using UnityEngine;

public static class Voronki
{
    static void Log(string name, params object[] values)
    {
        Debug.Log("Voronki: " + name + (values.Length > 0 ? " " + string.Join(" ", values) : ""));
    }

    public static void VideoViewed() { Log("VideoViewed"); }
    public static void RewardVideoViewed() { Log("RewardVideoViewed"); }
    public static void AchievmentDone(string key, float count) { Log("AchievmentDone", key, count); }
    public static void InnapIsBought(string id) { Log("InnapIsBought", id); }
    public static void InnapWasFailed(string id) { Log("InnapWasFailed", id); }
    public static void BagBought(int bag) { Log("BagBought", bag); }
    public static void WeaponBought(int weapon) { Log("WeaponBought", weapon); }
    public static void MissionDone(int location, int mission, int time) { Log("MissionDone", location, mission, time); }
    public static void MissionFailed(int location, int mission, int time) { Log("MissionFailed", location, mission, time); }
}
