/// <summary>
/// None comes first, so it is zero and the default value.
/// </summary>
public enum HardCurrencyItemType { None, MoreTime, MoreClients, FreezeClients, MultiplieCoins, InstantCook, NoBurn, Rollers }
