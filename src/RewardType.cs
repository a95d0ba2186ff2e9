/// <summary>
/// Ten reward kinds; None is zero, so unset fields read as None.
/// </summary>
public enum RewardType
{
    None,
    Coins,
    Rollers,
    MoreTime,
    MoreClients,
    FreezeClients,
    MultiplieCoins,
    InstantCook,
    NoBurn,
    InfiniteLives
}
