/// <summary>
/// StewpotPlate prices these as platePrice[0..2] and PaellaLevelSO serializes them, so keep the
/// order.
/// </summary>
public enum StewpotElements { Stew, Garrison1, Garrison2 }
