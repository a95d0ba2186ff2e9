/*
 * Copies the player's progress between the static PlayerData store and this object's public
 * fields, so it can be stored and later written back. Serialize reads the per-world coins, stars
 * and level records into w, then flags, upgrade levels and unlocks for each restaurant, and
 * returns this object. Deserialize reverses every copy in the same grouping and ends by handing
 * PlayerData a rebuilt world list. The restaurant level lists have no keys: each value's position
 * in the list is its identity. The SerializeX and DeserializeX method pairs must therefore keep
 * the same order.
 */
using System.Collections.Generic;
using System;

public class SerializableWorldData
{
    /// <summary>
    /// Holds one PlayerData.World in a flat form: its counters and shop or level markers in scalar
    /// fields, and its levels in two parallel lists. The [Serializable] attribute lets it be
    /// written as an element of w.
    /// </summary>
    [Serializable]
    public class WorldSerializableData
    {
        public int c;
        public int s;
        public bool cs;
        public int lsc;
        public int llc;
        public int llu;
        public int llub;

        /// <summary>
        /// lt and ld are parallel: entry i of each belongs to level i of the world. SerializeWorlds
        /// adds to both in one loop, so they stay the same length.
        /// </summary>
        public List<int> lt = new List<int>();
        public List<int> ld = new List<int>();
    }

    /// <summary>
    /// Set from PlayerData.currentWorld and written back to it. OnBackMenu in ShopManager uses that
    /// value as an index into the world scene list.
    /// </summary>
    public int cw;
    /// <summary>
    /// One entry per PlayerData world, in the order PlayerData.GetWorld yields them.
    /// DeserializeWorlds rebuilds the worlds in that same order.
    /// </summary>
    public List<WorldSerializableData> w = new List<WorldSerializableData>();
    public PlayerData.Event ce;
    public bool frts;
    public bool sts;
    public bool gst;
    public bool nu;
    public bool ssw;
    public bool ffb;
    public bool flg;
    public bool ffw;
    public bool fsw;
    public bool sflt;
    public bool smct;
    public bool sict;
    public bool snbt;
    public bool iw2;
    public bool pu;
    public bool swu;
    public bool smu;
    public bool hdu;
    public bool nbu;

    /// <summary>
    /// Each restaurant has its own block of fields: a completion flag, its unlock flags, and a list
    /// of upgrade levels. The world 2 blocks have only the completion flag and the list.
    /// </summary>
    public bool cw1r1;
    public bool pcu;
    public bool pbu;
    public bool psu;
    /// <summary>
    /// Filled by SerializePancakeRestaurant and read back by position in
    /// DeserializePancakeRestaurant.
    /// </summary>
    public List<int> w1r1 = new List<int>();

    public bool cw1r2;
    public bool bhmu;
    public bool bhgu;
    public bool bhbu;
    public bool bbcu;
    public bool bblu;
    public bool bbmu;
 	public bool bfu;
    public List<int> w1r2 = new List<int>();

    public bool cw1r3;
    public bool pzju;
    public bool pzmu;
    public bool pzbu;
    public bool pzou;
    public bool pzfu;
    public bool pzsu;
    public List<int> w1r3 = new List<int>();

    public bool cw1r4;
    public bool sbau;
    public bool sbmu;
    public bool slu;
    public bool slgu;
    public bool ssiu;
    public bool scfu;
    public List<int> w1r4 = new List<int>();

    /// <summary>
    /// Deserialize reads the w2r1, w2r2 and w2r3 lists only when they are non-empty. Data saved
    /// without these entries therefore leaves PlayerData's current world 2 values in place.
    /// </summary>
    public bool cw2r1;
    public List<int> w2r1 = new List<int>();
    public bool cw2r2;
    public List<int> w2r2 = new List<int>();
    public bool cw2r3;
    public List<int> w2r3 = new List<int>();

    /// <summary>
    /// Serialize captures PlayerData into this instance and returns the same instance, so a new
    /// object can be filled and used in one expression. It only appends to w and the level lists,
    /// while Deserialize reads them from index 0. Call it on an instance whose lists are still
    /// empty, as they are on a new one.
    /// </summary>
    public SerializableWorldData Serialize()
    {
        cw = PlayerData.currentWorld;
        SerializeWorlds();
        ce = PlayerData.currentEvent;
        frts = PlayerData.firstTimeShop;
        sts = PlayerData.secondTimeShop;
        gst = PlayerData.getStarsTutorial;
        nu = PlayerData.noneUpgrade;
        ffb = PlayerData.firstFoodBurn;
        flg = PlayerData.firstLostGame;
        ffw = PlayerData.finishFirstWorld;
        fsw = PlayerData.finishSecondWorld;
        sflt = PlayerData.showFirstLostTutorial;
        smct = PlayerData.showMultiplieCoinsTutorial;
        sict = PlayerData.showInstantCookTutorial;
        snbt = PlayerData.showNoBurnTutorial;
        iw2 = PlayerData.initWorld2;
        pu = PlayerData.presentUnlock;
        swu = PlayerData.freezeUnlock;
        smu = PlayerData.multiplieCoinsUnlock;
        hdu = PlayerData.instacookUnlock;
        nbu = PlayerData.noBurnUnlock;

        // Each block fills its restaurant's level list first, then copies that restaurant's
        // completion and unlock flags. Deserialize restores them in the same grouping.
        SerializePancakeRestaurant();
        cw1r1 = PlayerData.completePancakeRestaurant;
        pcu = PlayerData.creamUnlock;
        pbu = PlayerData.bananaUnlock;
        psu = PlayerData.strawberriesUnlock;

        SerializeBurgerRestaurant();
        cw1r2 = PlayerData.completeBurgerRestaurant;
        bhmu = PlayerData.burgerHotdogMeatUnlock;
        bhgu = PlayerData.burgerHotdogGrillUnlock;
        bhbu = PlayerData.burgerHotdogBunsUnlock;
        bbcu = PlayerData.burgerCheeseUnlock;
        bblu = PlayerData.burgerLettuceUnlock;
        bbmu = PlayerData.burgerMustaceUnlock;
        bfu = PlayerData.burgerFryerUnlock;

        SerializePizzaRestaurant();
        cw1r3 = PlayerData.completePizzaRestaurant;
        pzju = PlayerData.jamUnlock;
        pzmu = PlayerData.mushroomUnlock;
        pzbu = PlayerData.baconUnlock;
        pzou = PlayerData.olivesUnlock;
        pzfu = PlayerData.fryerUnlock;
        pzsu = PlayerData.cocktailUnlock;

        SerializeSteakhouseRestaurant();
        cw1r4 = PlayerData.completeSteakhouseRestaurant;
        sbau = PlayerData.steakhouseBeefAsparagusUnlock;
        sbmu = PlayerData.steakhouseBeefMashedPodUnlock;
        slu = PlayerData.steakhouseLobsterUnlock;
        slgu = PlayerData.steakhouseLobsterGarrisonUnlock;
        ssiu = PlayerData.steakhouseSoupIngredientsUnlock;
        scfu = PlayerData.steakhouseCheesecakeFurnaceUnlock;

        SerializeEspetosRestaurant();
        cw2r1 = PlayerData.completeEspetosRestaurant;

        SerializePaellaRestaurant();
        cw2r2 = PlayerData.completePaellaRestaurant;

        SerializeCocidoRestaurant();
        cw2r3 = PlayerData.completeCocidoRestaurant;

        return this;
    }

    /// <summary>
    /// Builds one WorldSerializableData per world. It copies the scalar fields one to one and
    /// spreads each Level into the lt and ld lists.
    /// </summary>
    void SerializeWorlds()
    {
        WorldSerializableData wSD;
        foreach (PlayerData.World world in PlayerData.GetWorld())
        {
            wSD = new WorldSerializableData();
            wSD.c = world.coins;
            wSD.s = world.stars;
            wSD.cs = world.clickShop;
            wSD.lsc = world.lastShopClick;
            wSD.llc = world.lastLevelClick;
            wSD.llu = world.lastLevelUnlock;
            wSD.llub = world.lastLevelUnblock;

            // For a world with levels (trys 3, difficulty 1) and (trys 0, difficulty 2), this
            // produces lt = [3, 0] and ld = [1, 2].
            foreach (PlayerData.Level level in world.levels)
            {
                wSD.lt.Add(level.levelTrys);
                wSD.ld.Add(level.levelDifficulty);
            }

            w.Add(wSD);
        }
    }


    /// <summary>
    /// The nine Add calls set the layout of w1r1. pancakePansLevel is at index 0, and
    /// pancakeCreamLevel is the fifth value, so it is read back from w1r1[4]. Adding, removing or
    /// reordering a line here needs the same change in DeserializePancakeRestaurant.
    /// </summary>
    void SerializePancakeRestaurant()
    {
        w1r1.Add(PlayerData.pancakePansLevel);
        w1r1.Add(PlayerData.pancakePanDishLevel);
        w1r1.Add(PlayerData.pancakeLevel);
        w1r1.Add(PlayerData.pancakeChocolateLevel);
        w1r1.Add(PlayerData.pancakeCreamLevel);
        w1r1.Add(PlayerData.pancakeBananaLevel);
        w1r1.Add(PlayerData.pancakeStrawberriesLevel);
        w1r1.Add(PlayerData.smoothieMachineLevel);
        w1r1.Add(PlayerData.smoothieLevel);
    }

    /// <summary>
    /// Writes 15 values, index 0 (burgerGrillLevel) to 14 (potatoLevel).
    /// DeserializeBurgerRestaurant reads back exactly these positions.
    /// </summary>
    void SerializeBurgerRestaurant()
    {
        w1r2.Add(PlayerData.burgerGrillLevel);
        w1r2.Add(PlayerData.burgerMeatLevel);
        w1r2.Add(PlayerData.burgerDishLevel);
        w1r2.Add(PlayerData.burgerBunsLevel);
        w1r2.Add(PlayerData.burgerLettuceLevel);
        w1r2.Add(PlayerData.burgerCheeseLevel);
        w1r2.Add(PlayerData.hotdogGrillLevel);
        w1r2.Add(PlayerData.hotdogSausageLevel);
        w1r2.Add(PlayerData.hotdogDishLevel);
        w1r2.Add(PlayerData.hotdogBunsLevel);
        w1r2.Add(PlayerData.hotdogSauceLevel);
        w1r2.Add(PlayerData.milkshakeMachineLevel);
        w1r2.Add(PlayerData.milkshakeLevel);
        w1r2.Add(PlayerData.fryerPotatoLevel);
        w1r2.Add(PlayerData.potatoLevel);
    }

    /// <summary>
    /// Writes 14 values, index 0 (furnaceLevel) to 13 (sauceBbqLevel), matched one to one by
    /// DeserializePizzaRestaurant.
    /// </summary>
    void SerializePizzaRestaurant()
    {
        w1r3.Add(PlayerData.furnaceLevel);
        w1r3.Add(PlayerData.boxLevel);
        w1r3.Add(PlayerData.doughLevel);
        w1r3.Add(PlayerData.pizzaTomatoLevel);
        w1r3.Add(PlayerData.pizzaCheeseLevel);
        w1r3.Add(PlayerData.pizzaJamLevel);
        w1r3.Add(PlayerData.pizzaBaconLevel);
        w1r3.Add(PlayerData.pizzaMushroomLevel);
        w1r3.Add(PlayerData.pizzaOlivesLevel);
        w1r3.Add(PlayerData.sodaLevel);
        w1r3.Add(PlayerData.sodaQualityLevel);
        w1r3.Add(PlayerData.fryerLevel);
        w1r3.Add(PlayerData.chickenWingLevel);
        w1r3.Add(PlayerData.sauceBbqLevel);
    }

    /// <summary>
    /// Writes 16 values, index 0 (beefMeatLevel) to 15 (cheesecakeLevel), in the order
    /// DeserializeSteakhouseRestaurant expects.
    /// </summary>
    void SerializeSteakhouseRestaurant()
    {
        w1r4.Add(PlayerData.beefMeatLevel);
        w1r4.Add(PlayerData.beefDishLevel);
        w1r4.Add(PlayerData.beefGrillLevel);
        w1r4.Add(PlayerData.beefAsparagusLevel);
        w1r4.Add(PlayerData.beefMashedPodLevel);
        w1r4.Add(PlayerData.soupIngredientsLevel);
        w1r4.Add(PlayerData.soupPotLevel);
        w1r4.Add(PlayerData.soupGarrisonLevel);
        w1r4.Add(PlayerData.lobsterLevel);
        w1r4.Add(PlayerData.lobsterPotLevel);
        w1r4.Add(PlayerData.lobsterGarrisonLevel);
        w1r4.Add(PlayerData.lobsterDishLevel);
        w1r4.Add(PlayerData.coffeeMachineLevel);
        w1r4.Add(PlayerData.coffeeCupLevel);
        w1r4.Add(PlayerData.cheesecakeFurnaceLevel);
        w1r4.Add(PlayerData.cheesecakeLevel);
    }

    /// <summary>
    /// Writes 15 values, index 0 (fishLevel) to 14 (boqueronesSaladLevel), matching
    /// DeserializeEspetoRestaurant.
    /// </summary>
    void SerializeEspetosRestaurant()
    {
        w2r1.Add(PlayerData.fishLevel);
        w2r1.Add(PlayerData.fishGrillLevel);
        w2r1.Add(PlayerData.fishDishLevel);
        w2r1.Add(PlayerData.fishPotatoesLevel);
        w2r1.Add(PlayerData.fishOnionsLevel);
        w2r1.Add(PlayerData.espetoLevel);
        w2r1.Add(PlayerData.espetoDishLevel);
        w2r1.Add(PlayerData.espetoBoatLevel);
        w2r1.Add(PlayerData.espetoLemonLevel);
        w2r1.Add(PlayerData.gazpachoLevel);
        w2r1.Add(PlayerData.gazpachoBowlLevel);
        w2r1.Add(PlayerData.gazpachoGarrisonLevel);
        w2r1.Add(PlayerData.boqueronesLevel);
        w2r1.Add(PlayerData.boqueronesFryerLevel);
        w2r1.Add(PlayerData.boqueronesSaladLevel);
    }

    /// <summary>
    /// Writes 15 values, index 0 (paellaGrill) to 14 (paellaDrinkMachine). The PlayerData members
    /// here carry no Level suffix but are stored the same way.
    /// </summary>
    void SerializePaellaRestaurant()
    {
        w2r2.Add(PlayerData.paellaGrill);
        w2r2.Add(PlayerData.paellaRice);
        w2r2.Add(PlayerData.paellaFideua);
        w2r2.Add(PlayerData.paellaChicken);
        w2r2.Add(PlayerData.paellaShellfish);
        w2r2.Add(PlayerData.paellaVegetables);
        w2r2.Add(PlayerData.paellaRabbit);
        w2r2.Add(PlayerData.ollaValencianaPot);
        w2r2.Add(PlayerData.ollaValencianaIngredientes);
        w2r2.Add(PlayerData.ollaValencianaPotatoes);
        w2r2.Add(PlayerData.ollaValencianaCarrot);
        w2r2.Add(PlayerData.cocaDeLlandaFurnace);
        w2r2.Add(PlayerData.cocaDeLlanda);
        w2r2.Add(PlayerData.paellaDrink);
        w2r2.Add(PlayerData.paellaDrinkMachine);
    }

    /// <summary>
    /// Writes 13 values, index 0 (cocidoPot) to 12 (cocidoDrinkMachine), matching
    /// DeserializeCocidoRestaurant.
    /// </summary>
    void SerializeCocidoRestaurant()
    {
        w2r3.Add(PlayerData.cocidoPot);
        w2r3.Add(PlayerData.cocidoPlates);
        w2r3.Add(PlayerData.cocidoIngredients);
        w2r3.Add(PlayerData.cocidoChickpeas);
        w2r3.Add(PlayerData.cocidoFryer);
        w2r3.Add(PlayerData.cocidoFryerPlate);
        w2r3.Add(PlayerData.cocidoBread);
        w2r3.Add(PlayerData.cocidoSquid);
        w2r3.Add(PlayerData.cocidoAlioli);
        w2r3.Add(PlayerData.cocidoHam);
        w2r3.Add(PlayerData.cocidoHamPlate);
        w2r3.Add(PlayerData.cocidoDrink);
        w2r3.Add(PlayerData.cocidoDrinkMachine);
    }

    /// <summary>
    /// Writes every stored value back into PlayerData, overwriting its current state. The world
    /// list is replaced before the flags are set, then each restaurant's levels are restored,
    /// followed by its completion and unlock flags.
    /// </summary>
    public void Deserialize()
    {
        PlayerData.currentWorld = cw;
        DeserializeWorlds();
        PlayerData.currentEvent = ce;
        PlayerData.firstTimeShop = frts;
        PlayerData.secondTimeShop = sts;
        PlayerData.getStarsTutorial = gst;
        PlayerData.noneUpgrade = nu;
        PlayerData.firstFoodBurn = ffb;
        PlayerData.firstLostGame = flg;
        PlayerData.finishFirstWorld = ffw;
        PlayerData.finishSecondWorld = fsw;
        PlayerData.showFirstLostTutorial = sflt;
        PlayerData.showMultiplieCoinsTutorial = smct;
        PlayerData.showInstantCookTutorial = sict;
        PlayerData.showNoBurnTutorial = snbt;
        PlayerData.initWorld2 = iw2;
        PlayerData.presentUnlock = pu;
        PlayerData.freezeUnlock = swu;
        PlayerData.multiplieCoinsUnlock = smu;
        PlayerData.instacookUnlock = hdu;
        PlayerData.noBurnUnlock = nbu;

        // The four world 1 restaurant readers index their lists without a count check. Their lists
        // must hold at least 9, 15, 14 and 16 values respectively, or the List indexer throws
        // ArgumentOutOfRangeException.
        DeserializePancakeRestaurant();
        PlayerData.completePancakeRestaurant = cw1r1;
        PlayerData.creamUnlock = pcu;
        PlayerData.bananaUnlock = pbu;
        PlayerData.strawberriesUnlock = psu;

        DeserializeBurgerRestaurant();
        PlayerData.completeBurgerRestaurant = cw1r2;
        PlayerData.burgerHotdogMeatUnlock = bhmu;
        PlayerData.burgerHotdogGrillUnlock = bhgu;
        PlayerData.burgerHotdogBunsUnlock = bhbu;
        PlayerData.burgerCheeseUnlock = bbcu;
        PlayerData.burgerLettuceUnlock = bblu;
        PlayerData.burgerMustaceUnlock = bbmu;
        PlayerData.burgerFryerUnlock = bfu;

        DeserializePizzaRestaurant();
        PlayerData.completePizzaRestaurant = cw1r3;
        PlayerData.jamUnlock = pzju;
        PlayerData.mushroomUnlock = pzmu;
        PlayerData.baconUnlock = pzbu;
        PlayerData.olivesUnlock = pzou;
        PlayerData.fryerUnlock = pzfu;
        PlayerData.cocktailUnlock = pzsu;

        DeserializeSteakhouseRestaurant();
        PlayerData.completeSteakhouseRestaurant = cw1r4;
        PlayerData.steakhouseBeefAsparagusUnlock = sbau;
        PlayerData.steakhouseBeefMashedPodUnlock = sbmu;
        PlayerData.steakhouseLobsterUnlock = slu;
        PlayerData.steakhouseLobsterGarrisonUnlock = slgu;
        PlayerData.steakhouseSoupIngredientsUnlock = ssiu;
        PlayerData.steakhouseCheesecakeFurnaceUnlock = scfu;

        // The world 2 readers skip an empty list but not a short one. A non-empty list must still
        // hold every position they read.
        DeserializeEspetoRestaurant();
        PlayerData.completeEspetosRestaurant = cw2r1;

        DeserializePaellaRestaurant();
        PlayerData.completePaellaRestaurant = cw2r2;

        DeserializeCocidoRestaurant();
        PlayerData.completeCocidoRestaurant = cw2r3;
    }

    /// <summary>
    /// Rebuilds a new World for each stored entry and replaces PlayerData's list in one SetWorld
    /// call. If w is empty, PlayerData receives an empty list.
    /// </summary>
    void DeserializeWorlds()
    {
        List<PlayerData.World> worlds = new List<PlayerData.World>();
        PlayerData.World world;
        foreach (WorldSerializableData wSD in w)
        {
            world = new PlayerData.World();
            world.coins = wSD.c;
            world.stars = wSD.s;
            world.clickShop = wSD.cs;
            world.lastShopClick = wSD.lsc;
            world.lastLevelClick = wSD.llc;
            world.lastLevelUnlock = wSD.llu;
            world.lastLevelUnblock = wSD.llub;

            PlayerData.Level level;
            // The loop is driven by lt.Count and indexes ld at the same position, so ld must be at
            // least as long as lt. With lt = [3, 0] and ld = [1, 2], it recreates two levels: trys
            // 3 with difficulty 1, and trys 0 with difficulty 2.
            for (int l = 0; l < wSD.lt.Count; l++)
            {
                level = new PlayerData.Level();
                level.levelTrys = wSD.lt[l];
                level.levelDifficulty = wSD.ld[l];
                world.levels.Add(level);
            }

            worlds.Add(world);
        }

        // The worlds are handed over only after the whole list is built.
        PlayerData.SetWorld(worlds);
    }

    /// <summary>
    /// Reads the positions that SerializePancakeRestaurant wrote, from 0 to 8.
    /// </summary>
    void DeserializePancakeRestaurant()
    {
        PlayerData.pancakePansLevel = w1r1[0];
        PlayerData.pancakePanDishLevel = w1r1[1];
        PlayerData.pancakeLevel = w1r1[2];
        PlayerData.pancakeChocolateLevel = w1r1[3];
        PlayerData.pancakeCreamLevel = w1r1[4];
        PlayerData.pancakeBananaLevel = w1r1[5];
        PlayerData.pancakeStrawberriesLevel = w1r1[6];
        PlayerData.smoothieMachineLevel = w1r1[7];
        PlayerData.smoothieLevel = w1r1[8];
    }

    /// <summary>
    /// Positions 0 to 14 mirror the Add order in SerializeBurgerRestaurant. For example,
    /// hotdogGrillLevel is the seventh value added, so it is read from index 6.
    /// </summary>
    void DeserializeBurgerRestaurant()
    {
        PlayerData.burgerGrillLevel = w1r2[0];
        PlayerData.burgerMeatLevel = w1r2[1];
        PlayerData.burgerDishLevel = w1r2[2];
        PlayerData.burgerBunsLevel = w1r2[3];
        PlayerData.burgerLettuceLevel = w1r2[4];
        PlayerData.burgerCheeseLevel = w1r2[5];
        PlayerData.hotdogGrillLevel = w1r2[6];
        PlayerData.hotdogSausageLevel = w1r2[7];
        PlayerData.hotdogDishLevel = w1r2[8];
        PlayerData.hotdogBunsLevel = w1r2[9];
        PlayerData.hotdogSauceLevel = w1r2[10];
        PlayerData.milkshakeMachineLevel = w1r2[11];
        PlayerData.milkshakeLevel = w1r2[12];
        PlayerData.fryerPotatoLevel = w1r2[13];
        PlayerData.potatoLevel = w1r2[14];
    }

    /// <summary>
    /// Positions 0 to 13 mirror SerializePizzaRestaurant.
    /// </summary>
    void DeserializePizzaRestaurant()
    {
        PlayerData.furnaceLevel = w1r3[0];
        PlayerData.boxLevel = w1r3[1];
        PlayerData.doughLevel = w1r3[2];
        PlayerData.pizzaTomatoLevel = w1r3[3];
        PlayerData.pizzaCheeseLevel = w1r3[4];
        PlayerData.pizzaJamLevel = w1r3[5];
        PlayerData.pizzaBaconLevel = w1r3[6];
        PlayerData.pizzaMushroomLevel = w1r3[7];
        PlayerData.pizzaOlivesLevel = w1r3[8];
        PlayerData.sodaLevel = w1r3[9];
        PlayerData.sodaQualityLevel = w1r3[10];
        PlayerData.fryerLevel = w1r3[11];
        PlayerData.chickenWingLevel = w1r3[12];
        PlayerData.sauceBbqLevel = w1r3[13];
    }

    /// <summary>
    /// Positions 0 to 15 mirror SerializeSteakhouseRestaurant.
    /// </summary>
    void DeserializeSteakhouseRestaurant()
    {
        PlayerData.beefMeatLevel = w1r4[0];
        PlayerData.beefDishLevel = w1r4[1];
        PlayerData.beefGrillLevel = w1r4[2];
        PlayerData.beefAsparagusLevel = w1r4[3];
        PlayerData.beefMashedPodLevel = w1r4[4];
        PlayerData.soupIngredientsLevel = w1r4[5];
        PlayerData.soupPotLevel = w1r4[6];
        PlayerData.soupGarrisonLevel = w1r4[7];
        PlayerData.lobsterLevel = w1r4[8];
        PlayerData.lobsterPotLevel = w1r4[9];
        PlayerData.lobsterGarrisonLevel = w1r4[10];
        PlayerData.lobsterDishLevel = w1r4[11];
        PlayerData.coffeeMachineLevel = w1r4[12];
        PlayerData.coffeeCupLevel = w1r4[13];
        PlayerData.cheesecakeFurnaceLevel = w1r4[14];
        PlayerData.cheesecakeLevel = w1r4[15];
    }

    void DeserializeEspetoRestaurant()
    {
        // An empty list leaves all fifteen espetos levels in PlayerData unchanged.
        if (w2r1.Count != 0)
        {
            PlayerData.fishLevel = w2r1[0];
            PlayerData.fishGrillLevel = w2r1[1];
            PlayerData.fishDishLevel = w2r1[2];
            PlayerData.fishPotatoesLevel = w2r1[3];
            PlayerData.fishOnionsLevel = w2r1[4];
            PlayerData.espetoLevel = w2r1[5];
            PlayerData.espetoDishLevel = w2r1[6];
            PlayerData.espetoBoatLevel = w2r1[7];
            PlayerData.espetoLemonLevel = w2r1[8];
            PlayerData.gazpachoLevel = w2r1[9];
            PlayerData.gazpachoBowlLevel = w2r1[10];
            PlayerData.gazpachoGarrisonLevel = w2r1[11];
            PlayerData.boqueronesLevel = w2r1[12];
            PlayerData.boqueronesFryerLevel = w2r1[13];
            PlayerData.boqueronesSaladLevel = w2r1[14];
        }
    }

    void DeserializePaellaRestaurant()
    {
        // An empty list leaves the paella values in PlayerData as they are.
        if (w2r2.Count != 0)
        {
            PlayerData.paellaGrill = w2r2[0];
            PlayerData.paellaRice = w2r2[1];
            PlayerData.paellaFideua = w2r2[2];
            PlayerData.paellaChicken = w2r2[3];
            PlayerData.paellaShellfish = w2r2[4];
            PlayerData.paellaVegetables = w2r2[5];
            PlayerData.paellaRabbit = w2r2[6];
            PlayerData.ollaValencianaPot = w2r2[7];
            PlayerData.ollaValencianaIngredientes = w2r2[8];
            PlayerData.ollaValencianaPotatoes = w2r2[9];
            PlayerData.ollaValencianaCarrot = w2r2[10];
            PlayerData.cocaDeLlandaFurnace = w2r2[11];
            PlayerData.cocaDeLlanda = w2r2[12];
            PlayerData.paellaDrink = w2r2[13];
            PlayerData.paellaDrinkMachine = w2r2[14];
        }
    }

    void DeserializeCocidoRestaurant()
    {
        // An empty list leaves the cocido values in PlayerData as they are.
        if (w2r3.Count != 0)
        {
            PlayerData.cocidoPot = w2r3[0];
            PlayerData.cocidoPlates = w2r3[1];
            PlayerData.cocidoIngredients = w2r3[2];
            PlayerData.cocidoChickpeas = w2r3[3];
            PlayerData.cocidoFryer = w2r3[4];
            PlayerData.cocidoFryerPlate = w2r3[5];
            PlayerData.cocidoBread = w2r3[6];
            PlayerData.cocidoSquid = w2r3[7];
            PlayerData.cocidoAlioli = w2r3[8];
            PlayerData.cocidoHam = w2r3[9];
            PlayerData.cocidoHamPlate = w2r3[10];
            PlayerData.cocidoDrink = w2r3[11];
            PlayerData.cocidoDrinkMachine = w2r3[12];
        }
    }
}
