/// <summary>
/// Holds compile-time constants: scene and identifier strings, daily video and session counts,
/// achievement and product id strings, and numeric unlock thresholds grouped by restaurant. Because
/// they are const, each value is copied into calling code when that code compiles, so an edit
/// reaches other assemblies only after they are rebuilt. No state or logic lives here.
/// </summary>
public static class GameConstants
{
    public const string PLAYER_IDENTIFIER = "Player";
    public const string WORLD_IDENTIFIER = "World";
    public const int MAXHEARTS = 5;
    public const string SELECTWORLD_SCENE = "WorldSelect";
    public const string DEV_SCENE = "World_DEV";

    public const int INTERSTICIAL_MININAL_SESSION = 2;
    public const int DAILY_VIDEOS_ROLLERS = 5;
    public const int DAILY_VIDEOS_HEARTS = 10;
    public const int DAILY_VIDEOS_COINS = 999999;
    public const int LEVELS_BETWEEN_INTERSTICIAL_VIDEOS = 3;
    public const int LEVELS_BETWEEN_COINS_VIDEOS = 2;

    public const string Logro7D = "Achievement_16";
    public const string LogroCocinaSP = "Achievement_20";
    public const string Logro10R = "Achievement_31";

    public const string STARTER_PACK_ID = "tasty.chef.starterpack";

    public const int CLOSE_RESTAURANT_TIME = 6;

    //UNLOCK BURGER RESTAURANT
    public const int UNLOCK_BURGER_RESTAURANT = 11;
    /// <summary>
    /// Restaurant thresholds are not sorted by value: pizza is 32, steakhouse 71, paella 41 and
    /// cocido 81.
    /// </summary>
    public const int UNLOCK_PIZZA_RESTAURANT = 32;
    //UNLOCK STEAKHOUSE RESTAURANT
    public const int UNLOCK_STEAKHOUSE_RESTAURANT = 71;
    public const int UNLOCK_PAELLA_RESTAURANT = 41;
    /// <summary>
    /// Shares the value 81 with UNLOCK_COCIDO and UNLOCK_COCIDO_DRINK; each is an independent
    /// constant, so changing one leaves the others at 81.
    /// </summary>
    public const int UNLOCK_COCIDO_RESTAURANT = 81;

    /// <summary>
    /// The UNLOCK_LEVEL_ values rise in declaration order from 3 to 66, so reading them top down
    /// also follows their numeric order.
    /// </summary>
    public const int UNLOCK_LEVEL_SHOP = 3;
    public const int UNLOCK_LEVEL_RATEME = 6;
    public const int UNLOCK_LEVEL_COCKTAILS = 15;
    public const int UNLOCK_LEVEL_NOBURN = 21;
    public const int UNLOCK_LEVEL_FREEZE = 27;
    public const int UNLOCK_LEVEL_MULTIPLIECOINS = 39;
    public const int UNLOCK_LEVEL_INSTANTCOOK = 66;
    public const int UNLOCK_POWERUP_QUANTITY = 3;

    public const int UNLOCK_PRESENT_ROLLERS = 30;
    public const int UNLOCK_PRESENT_TIME = 120;

    //PANCAKES.        
    public const int UNLOCK_PANCAKE_CREAM = 3;
    public const int UNLOCK_PANCAKE_BANANA = 4;
    public const int UNLOCK_PANCAKE_STRAWBERRIES = 7;

    //BURGER.    
    public const int UNLOCK_BURGER_BURGERLETTUCE = 19;
    public const int UNLOCK_BURGER_BURGERCHEESE = 24;
    /// <summary>
    /// All four hotdog entries use 12, one above UNLOCK_BURGER_RESTAURANT at 11.
    /// </summary>
    public const int UNLOCK_BURGER_HOTDOGGRILL = 12;
    public const int UNLOCK_BURGER_HOTDOGSAUSACE = 12;
    public const int UNLOCK_BURGER_HOTDOGDISH = 12;
    public const int UNLOCK_BURGER_HOTDOGBUNS = 12;
    public const int UNLOCK_BURGER_HOTDOGSAUCE = 18;
    /// <summary>
    /// Fryer and potatoes share the value 24 with UNLOCK_BURGER_BURGERCHEESE above.
    /// </summary>
    public const int UNLOCK_BURGER_POTATOESFRYER = 24;
    public const int UNLOCK_BURGER_POTATOES = 24;

    //STEAKHOUSE.
    public const int UNLOCK_STEAKHOUSE_BEEFAMASHEDPOTATOES = 81;
    public const int UNLOCK_STEAKHOUSE_BEEFASPARAGUS = 84;
    public const int UNLOCK_STEAKHOUSE_SOUPPOT = 71;
    public const int UNLOCK_STEAKHOUSE_SOUPINGREDIENTS = 71;
    public const int UNLOCK_STEAKHOUSE_SOUPGARRISON = 72;
    public const int UNLOCK_STEAKHOUSE_LOBSTERPOT = 85;
    public const int UNLOCK_STEAKHOUSE_LOBSTERDISH = 85;
    public const int UNLOCK_STEAKHOUSE_LOBSTER = 85;
    public const int UNLOCK_STEAKHOUSE_LOBSTERGARRISON = 101;
    public const int UNLOCK_STEAKHOUSE_CHEESECAKEFURNACE = 72;
    public const int UNLOCK_STEAKHOUSE_CHEESECAKE = 72;

    //MALAGA.
    public const int UNLOCK_MALAGA_FISHPOTATOES = 3;
    public const int UNLOCK_MALAGA_FISHONIONS = 18;
    public const int UNLOCK_MALAGA_ESPETOSLEMON = 8;
    public const int UNLOCK_MALAGA_BOQUERONESFRYER = 13;
    public const int UNLOCK_MALAGA_BOQUERONES = 13;
    public const int UNLOCK_MALAGA_BOQUERONESALAD = 23;
    public const int UNLOCK_MALAGA_GAZPACHOGARRISON = 20;
    //PAELLA
    public const int UNLOCK_PAELLA_RICE = 41;
    public const int UNLOCK_PAELLA_FIDEUA = 44;
    public const int UNLOCK_PAELLA_CHICKEN = 41;
    public const int UNLOCK_PAELLA_SHELLFISH = 65;
    public const int UNLOCK_PAELLA_VEGETABLES = 46;
    public const int UNLOCK_PAELLA_RABBIT = 41;
    public const int UNLOCK_PAELLA_OLLAVALENCIANA = 42;
    public const int UNLOCK_PAELLA_OLLAVALENCIANA_POTATOES = 48;
    public const int UNLOCK_PAELLA_OLLAVALENCIANA_CARROT = 56;
    public const int UNLOCK_PAELLA_COCADELLANDA = 52;
    public const int UNLOCK_PAELLA_DRINK = 41;

    //COCIDO
    public const int UNLOCK_COCIDO = 81;
    public const int UNLOCK_COCIDO_FRYER = 82;
    public const int UNLOCK_COCIDO_ALIOLI = 101;
    public const int UNLOCK_COCIDO_HAM = 92;
    public const int UNLOCK_COCIDO_DRINK = 81;
    //OTHERS
    public const int COCKTAILS_WAIT_TIME = 4;
    public const int COCKTAILS_MAX_QUANTITY = 25;
}
