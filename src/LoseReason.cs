/// <summary>
/// Has no access modifier, so it is internal, and None is zero.
/// </summary>
enum LoseReason { None, Time, ClientCantGo, NoBurn, Garbage, Combo }
