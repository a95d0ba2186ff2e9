/// <summary>
/// Has two grill kinds; Burger is zero and the default value.
/// </summary>
public enum GrillType { Burger, Hotdog }
