/*
 * Declares five quest kinds, from ServeClients at zero to Combo at four, and marks the enum
 * serializable.
 */
using UnityEngine;

[System.Serializable]
public enum DailyQuestType { ServeClients, PickUpTips, ServePlates, WinConcatenatedGames, Combo }
