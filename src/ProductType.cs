/// <summary>
/// Lists 26 product kinds valued zero to 25 by position; inserting a member mid-list shifts the
/// value of every later one.
/// </summary>
public enum ProductType
{
    Pancake,
    Smoothie,
    Burger,
    HotDog,
    Milkshake,
    Chips,
    Pizza,
    ChickenWings,
    PizzaSoda,
    Beef,
    Lobster,
    Soup,
    Coffee,
    Cheesecake,
    Fish,
    Espetos,
    Boquerones,
    Gazpacho,
    Paella,
    PaellaDrink,
    CocaDeLlanda,
    OllaValencina,
    Cocido,
    Fryer,
    Ham,
    Beer
}
