/// <summary>
/// Nine objective kinds run from Client at zero to Combos at eight, in declaration order.
/// </summary>
public enum Objetives { Client, Coins, Time, Dishes, ClientCantGo, NoBurn, NoGarbage, Tips, Combos }
