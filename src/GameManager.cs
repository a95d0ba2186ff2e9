/*
 * Runs one restaurant level: it sets up counters from the current LevelSO, spawns clients into
 * free holder slots over time, gives sold products to waiting clients, and decides win or loss.
 * Start runs InitLevel inside the GameFlow coroutine, which feeds clients while the queue is below
 * MaxConcurrentClients; timed levels also run LevelTime, which counts down and ends the level
 * through CheckEndGame. Handlers subscribed in OnEnable to static events of other components
 * update levelCoins, finishDishes, finishTips and comboCoins, and IsGameWin checks these against
 * the level's targets. When a target is missed, either coroutine shows the power-up panel and
 * blocks until FinishLevel is set true from outside.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameManager : MonoBehaviour {
    [Header("Clients")]
    [SerializeField] protected Client[] clientPrefab;
    [SerializeField] protected Transform[] spawnClient;
    [SerializeField] protected Holder clientHolder;
    /// <summary>
    /// Prefab indices of clients now on screen; AddNewClient never picks one listed here, and
    /// OnClientDestroyed frees it again.
    /// </summary>
    protected List<int> clientType = new List<int>();
    [SerializeField] Transform menuHolder;

    [SerializeField] Holder tipHolder;
    [SerializeField] Holder cocktailHolder;

    [Header("Tutorial")]
    [SerializeField] protected Tutorial tutorial;

    /// <summary>
    /// Clients now in the scene; its Count is compared with queueMaxSize to throttle spawning, and
    /// SellProduct re-sorts it on each sale.
    /// </summary>
    protected List<Client> clientQueue = new List<Client>();
    /// <summary>
    /// One tip flag per planned client, indexed by the spawn index passed to AddNewClient.
    /// </summary>
    List<bool> clientQueueTip = new List<bool>();

    /// <summary>
    /// Dish count per client, filled by GenerateLevelDish and read by spawn order in
    /// GetClientDishQuantity.
    /// </summary>
    List<int> levelDishes = new List<int>();

    public int LevelCoins {
        get { return levelCoins; }
        set { levelCoins = value; }
    }

    public bool FinishLevel {
        get { return finishLevel; }
        set { finishLevel = value; }
    }

    public LevelSO CurrentLevel {
        get { return currentLevel; }
    }

    public Transform MenuHolder {
        get { return menuHolder; }
    }

    public Holder TipHolder {
        get { return tipHolder; }
    }

    public Holder CocktailHolder {
        get { return cocktailHolder; }
    }

    public int FinishDishes {
        get { return finishDishes; }
    }

    public int FinishTips {
        get { return finishTips; }
    }

    public int ComboCoins {
        get { return comboCoins; }
    }

    protected int queueMaxSize;
    protected int levelCoins;
    protected int finishDishes;
    protected int finishTips;
    protected int comboCoins;
    /// <summary>
    /// Number of clients to spawn this round; on timed levels it is int.MaxValue, so spawning there
    /// is ended by the clock, not by a count.
    /// </summary>
    protected int currentClients;
    /// <summary>
    /// Clients not yet gone, decremented in OnClientGone; on untimed levels reaching zero is the
    /// win condition.
    /// </summary>
    protected int clientsInQueue;
    protected int tutorialClients;
    /// <summary>
    /// Clients spawned in the current round, used as the index into levelDishes and reset to zero
    /// on a retry.
    /// </summary>
    int clientsCount;

    /// <summary>
    /// Prefab index of the previous spawn, which the next spawn may not repeat; it starts at 0, so
    /// the first spawn never uses prefab 0.
    /// </summary>
    int lastClient;

    /// <summary>
    /// Pushed forward by paused frames and by AddTimeToLevel, so Time.time - levelStartTime counts
    /// only running level time.
    /// </summary>
    protected float levelStartTime;
    float currentTime;
    /// <summary>
    /// Set from outside through FinishLevel to release a coroutine waiting after a missed target;
    /// the coroutine then resets it to false.
    /// </summary>
    protected bool finishLevel;
    bool pauseLevelTime;

    protected LevelSO currentLevel;
    protected Coroutine timeCoroutine;

    protected GameController gameController;
    protected GameInterfaceManager gameInterfaceManager;
    protected PlayerData.Level level;

    /// <summary>
    /// Set in Awake so other components can read it in their own Start.
    /// </summary>
    public static GameManager Instance;

    /// <summary>
    /// Each event starts with an empty delegate, so Invoke needs no null check when nobody
    /// subscribes.
    /// </summary>
    public static event System.Action OnGameStart = delegate { };
    public static event System.Action OnGameFinish = delegate { };
    public static event System.Action OnGameWin = delegate { };
    public static event System.Action OnGameLose = delegate { };
    public static event System.Action OnGameAddClients = delegate { };
    public static event System.Action OnGameAddTime = delegate { };
    public static event System.Action<Product> OnProductSell = delegate { };
    public static event System.Action OnProductBurn = delegate { };


    protected virtual void Awake() {
        Instance = this;
    }

    /// <summary>
    /// GameController.Instance and its CurrentLevel must already exist here; StartCoroutine runs
    /// GameFlow up to its first yield, so InitLevel completes during Start.
    /// </summary>
    protected void Start() {
        gameController = GameController.Instance;
        gameInterfaceManager = GameInterfaceManager.Instance;
        currentLevel = gameController.CurrentLevel;

        LoadVideoRewarded();
        StartCoroutine(GameFlow());
    }

    protected virtual void OnEnable() {
        ComboPanel.OnCombo += OnCombo;
        Client.OnClientGo += OnClientGone;
        Client.OnClientDestroy += OnClientDestroyed;
        Client.OnClientServed += OnClientServed;
        Client.OnClientDish += OnClientDished;
        ClientTip.OnClientTip += OnClientTipped;
        Cooktail.OnCooktailDrink += OnCooktailDrunk;
        FreezeClients.OnClientFreeze += OnClientFreezed;
        MultiplieCost.OnMultiplieCost += OnMultiplieCost;
        InstantCook.OnInstantCook += OnInstantCooked;
        NoBurn.OnNoBurn += OnNoBurned;
        Garbage.OnProductRemove += OnProductRemoved;
    }

    /// <summary>
    /// Mirrors every subscription made in OnEnable; stopping all coroutines halts GameFlow and
    /// LevelTime, and re-enabling does not restart them because only Start launches GameFlow.
    /// </summary>
    protected virtual void OnDisable() {
        ComboPanel.OnCombo -= OnCombo;
        Client.OnClientGo -= OnClientGone;
        Client.OnClientDestroy -= OnClientDestroyed;
        Client.OnClientServed -= OnClientServed;
        Client.OnClientDish -= OnClientDished;
        ClientTip.OnClientTip -= OnClientTipped;
        Cooktail.OnCooktailDrink -= OnCooktailDrunk;
        FreezeClients.OnClientFreeze -= OnClientFreezed;
        MultiplieCost.OnMultiplieCost -= OnMultiplieCost;
        InstantCook.OnInstantCook -= OnInstantCooked;
        NoBurn.OnNoBurn -= OnNoBurned;
        Garbage.OnProductRemove -= OnProductRemoved;
        StopAllCoroutines();
    }

    /// <summary>
    /// Hook for subclasses, called by InitLevel after the tip flags are built and before player
    /// data is touched.
    /// </summary>
    protected virtual void SyncGameMemory() {
    }

    protected virtual void ActiveGameElements() {
    }

    protected virtual void InitLevel() {
        Time.timeScale = 1;

        comboCoins = 0;

        levelStartTime = Time.time;
        queueMaxSize = currentLevel.MaxConcurrentClients;

        gameController.LoseReason = LoseReason.None;
        Client.firstClient = false;
        Client.tutorialClients = 0;

        // A Time of 0 marks a level ended by a client count instead of a clock.
        if (currentLevel.Time == 0) {
            currentClients = currentLevel.NumberClients;
        } else {
            currentClients = int.MaxValue;
        }

        clientsInQueue = currentClients;

        if (currentLevel.Time != 0) {
            timeCoroutine = StartCoroutine(LevelTime());
        }

        // The first ClientsTip entries are true before shuffling: NumberClients 5 and ClientsTip 2
        // give [T,T,F,F,F].
        for (int i = 0; i < currentLevel.NumberClients; i++) {
            clientQueueTip.Add(i < currentLevel.ClientsTip);
        }
        clientQueueTip.Shuffle();

        // Forcing index 0 after the shuffle can add a tipping client: shuffled [F,T,F,T,F] becomes
        // three tippers.
        if (currentLevel.FirstClientTip) {
            clientQueueTip[0] = true;
        }

        SyncGameMemory();
        ActiveGameElements();

        InitLevelPlayerData();
        GenerateLevelDish();

        // The tutorial only runs when the clicked level is the highest unlocked one; GameFlow
        // repeats this test.
        if (currentLevel.LevelTutorial && PlayerData.GetLastLevelClick() == PlayerData.GetLastLevelUnlock()) {
            InitTutorial();
        }
    }

    /// <summary>
    /// Spreads LevelDish dishes round-robin over the clients, then shuffles: LevelDish 7 and
    /// NumberClients 3 give [3,2,2] before shuffling; nothing is built if either value is 0.
    /// </summary>
    void GenerateLevelDish() {
        if (currentLevel.NumberClients != 0 && currentLevel.LevelDish != 0) {
            int totalDishes = currentLevel.LevelDish;
            for (int i = 0; i < currentLevel.NumberClients; i++) {
                levelDishes.Add(0);
            }

            while (totalDishes != 0) {
                for (int i = 0; i < currentLevel.NumberClients; i++) {
                    levelDishes[i]++;
                    totalDishes--;
                    if (totalDishes == 0) {
                        break;
                    }
                }
            }
            levelDishes.Shuffle();
        }
    }

    /// <summary>
    /// Counts a try on either the normal or the current event level and starts fresh analytics,
    /// with power-up flags taken from what the controller has already enabled.
    /// </summary>
    void InitLevelPlayerData() {
        if (!currentLevel.EventLevel) {
            level = PlayerData.GetLevel(PlayerData.GetLastLevelClick());
            level.levelTrys++;
        } else {
            PlayerData.currentEvent.eventLevels[PlayerData.currentEvent.currentEventLevel].levelTrys++;
        }

        PlayerData.levelAnalytics = new PlayerData.LevelAnalytics();
        PlayerData.levelAnalytics.cocktail = 0;
        PlayerData.levelAnalytics.freezeClients = 0;
        PlayerData.levelAnalytics.multiplieCoins = gameController.EnableMultiplieCost;
        PlayerData.levelAnalytics.instantCook = gameController.EnableInstantCook;
        PlayerData.levelAnalytics.noBurn = gameController.EnableNoBurn;
        PlayerData.levelAnalytics.addTime = 0;
        PlayerData.levelAnalytics.addClients = 0;
    }

    void InitTutorial() {
        tutorial.gameObject.SetActive(true);
        tutorial.InitTutorial(currentLevel.TutorialSteps);
        // The level clock is paused while the tutorial runs, and LevelTime also treats an active
        // tutorial object as paused.
        PauseLevelTime();
        if (currentLevel.EasyCombo) {
            gameInterfaceManager.TopBanner.ComboHolder.TimeBetweenProducts = float.MaxValue;
        }
    }

    /// <summary>
    /// Called when GameFlow or LevelTime ends; OnGameFinish fires after the win or lose handling.
    /// </summary>
    protected void CheckEndGame() {
        if (currentLevel.Time != 0) {
            gameInterfaceManager.SetTimeAnimation("Idle");
        }
        if (IsGameWin()) {
            WinGame();
        } else {
            LoseGame();
        }
        OnGameFinish.Invoke();
    }

    /// <summary>
    /// Untimed levels need every client gone; timed levels need under one second left. Coins must
    /// also be above zero even when the Coins target is 0, and any pending LoseReason blocks a win
    /// until AddTimeToLevel or AddClientsToLevel clears it.
    /// </summary>
    bool IsGameWin() {
        bool isWin = false;
        if (currentLevel.Time == 0) {
            isWin = clientsInQueue <= 0;
        } else {
            isWin = currentTime < 1;
        }
        return isWin && levelCoins > 0
                && levelCoins >= currentLevel.Coins && finishDishes >= currentLevel.Dishes &&
                finishTips >= currentLevel.Tips && comboCoins >= currentLevel.Combos && gameController.LoseReason == LoseReason.None;

    }

    /// <summary>
    /// Unlocks the next level only when the player won the current frontier level.
    /// </summary>
    public void WinGame() {

        if (!currentLevel.EventLevel) {
            if (PlayerData.GetLastLevelUnlock() == PlayerData.GetLastLevelClick()) {
                PlayerData.SetLastLevelUnlock(PlayerData.GetLastLevelUnlock() + 1);
            }

            var level = PlayerData.GetLevel(PlayerData.GetLastLevelClick());
            // Difficulty below 4 rises by one; at 5 it drops to 4 and the level is marked
            // farmable; at exactly 4 nothing changes. A star, the completed-games count and the
            // next level's difficulty of 1 (when it was 0) are only granted on a rise.
            if (level.levelDifficulty < 4) {
                level.levelDifficulty++;
                //Desbloqueados en versiones anteriores
                if (PlayerData.GetLevelsCount() > (PlayerData.GetLastLevelClick() + 1)) {
                    var levelUnlock = PlayerData.GetLevel(PlayerData.GetLastLevelClick() + 1);
                    if (PlayerData.GetLevelsCount() > (PlayerData.GetLastLevelClick() + 1) && levelUnlock.levelDifficulty == 0) {
                        levelUnlock.levelDifficulty = 1;
                    }
                }

                if (currentLevel.TicketLevel) {
                    PlayerData.AddStars(1);
                }

                PlayerData.gameComplete++;
                gameController.LastLevelFarmeable = false;
            } else if (level.levelDifficulty == 5) {
                level.levelDifficulty = 4;
                gameController.LastLevelFarmeable = true;
            }
        } else {
            // On event levels the current level and, if one exists, the next event level each gain
            // one difficulty step.
            PlayerData.currentEvent.eventLevels[PlayerData.currentEvent.currentEventLevel].levelDifficulty++;

            if (PlayerData.currentEvent.currentEventLevel < PlayerData.currentEvent.eventLevels.Count - 1) {
                PlayerData.currentEvent.eventLevels[PlayerData.currentEvent.currentEventLevel + 1].levelDifficulty++;
            }
        }

        gameInterfaceManager.DisableGameMusic();
        gameInterfaceManager.PlayWinSound();
        gameInterfaceManager.WinLevel();
        OnGameWin.Invoke();
    }

    protected void LoseGame() {
        gameInterfaceManager.DisableGameMusic();
        gameInterfaceManager.PlayLoseSound();
        gameInterfaceManager.LoseLevel();
        OnGameLose.Invoke();
    }

    /// <summary>
    /// Adds the price to the level coins and shows the coin animation from the client's position.
    /// </summary>
    protected void ShowPrice(int price, Client client) {
        levelCoins += price;
        gameInterfaceManager.InputCoins(client.transform, price, true);
        gameInterfaceManager.CoinsText(levelCoins);
    }

    protected void ProductSell(Product product) {
        OnProductSell.Invoke(product);
    }

    void LoadVideoRewarded() {
        // For a spacing N, a coins video is requested when gameComplete is N-1, 2N-1 and so on,
        // skipping zero, event levels and players past the daily video limit.
        if (!currentLevel.EventLevel && PlayerData.gameComplete != 0 && (PlayerData.gameComplete + 1) % GameConstants.LEVELS_BETWEEN_COINS_VIDEOS == 0 && PlayerData.dailyVideoCoins < GameConstants.DAILY_VIDEOS_COINS) {
            if (Application.internetReachability != NetworkReachability.NotReachable) {
                AdmobMananger.Instance.RequestRewarded(VideoRewardedType.Coins);
            }
        }
    }

    /// <summary>
    /// Sorting by ClientPercentage ascending makes the ready client with the lowest percentage that
    /// accepts the product buy it; the price doubles while the cost multiplier is on, and null is
    /// returned when no client takes it.
    /// </summary>
    public Client SellProduct(Product product) {
        clientQueue = clientQueue.OrderBy(order => order.ClientPercentage()).ToList();
        foreach (Client client in clientQueue) {
            if (client.ClientReady) {
                if (client.CheckProduct(product)) {
                    if (gameController.EnableMultiplieCost) {
                        ShowPrice(product.GetPrice() * 2, client);
                    } else {
                        ShowPrice(product.GetPrice(), client);
                    }
                    client.BuyProduct();
                    ProductSell(product);
                    return client;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// True when any ready client is at or below 0.9 of ClientPercentage.
    /// </summary>
    public bool AreClientsReady() {
        foreach (Client client in clientQueue) {
            if (client.ClientReady) {
                if (client.ClientPercentage() <= 0.9f) {
                    return true;
                }
            }
        }
        return false;
    }

    public void PauseLevelTime() {
        pauseLevelTime = true;
    }

    public void ResumeLevelTime() {
        pauseLevelTime = false;
    }

    /// <summary>
    /// Reads the dish count for the next client, since clientsCount equals the clients already
    /// spawned this round.
    /// </summary>
    public int GetClientDishQuantity() {
        return levelDishes[clientsCount];
    }

    /// <summary>
    /// Moving levelStartTime forward extends the remaining time, and clearing LoseReason lets
    /// IsGameWin succeed again.
    /// </summary>
    public void AddTimeToLevel(float time) {
        levelStartTime += time;
        PlayerData.levelAnalytics.addTime++;
        gameController.LoseReason = LoseReason.None;
        OnGameAddTime.Invoke();
    }

    /// <summary>
    /// Sets both counts to the given number instead of adding to them, so the outer loop of
    /// GameFlow starts a new round.
    /// </summary>
    public void AddClientsToLevel(int clients) {
        clientsInQueue = currentClients = clients;
        gameInterfaceManager.QueueText(clientsInQueue);
        PlayerData.levelAnalytics.addClients++;
        gameController.LoseReason = LoseReason.None;
        OnGameAddClients.Invoke();
    }

    /// <summary>
    /// The parameter shadows the field, so the running total is updated through this.
    /// </summary>
    protected void OnCombo(int combo, int comboCoins) {
        levelCoins += comboCoins;
        this.comboCoins += comboCoins;
        gameInterfaceManager.ComboCoins(comboCoins);
        gameInterfaceManager.ComboText(this.comboCoins);
        gameInterfaceManager.CoinsText(levelCoins);
    }

    protected void OnClientGone(Client client) {
        clientsInQueue--;
        gameInterfaceManager.QueueText(clientsInQueue);

        // On ClientsCantGo levels a leaving client with ClientService above zero loses the level.
        if (currentLevel.ClientsCantGo && client.ClientService > 0) {
            StartCoroutine(ClientCantGoLose());
        }

    }

    /// <summary>
    /// Removing the client from clientQueue frees room that GameFlow waits for before spawning.
    /// </summary>
    protected void OnClientDestroyed(Client client) {
        clientType.Remove(client.ClientType);
        clientQueue.Remove(client);
    }

    protected void OnClientServed() {
        // timeCoroutine is only set on timed levels; once the queue is empty and the coin target
        // met, the clock stops early.
        if (timeCoroutine != null && clientsInQueue == 0 && levelCoins >= currentLevel.Coins) {
            if (currentLevel.Time != 0) {
                gameInterfaceManager.SetTimeAnimation("Idle");
            }
            StopCoroutine(timeCoroutine);
        }
    }

    protected void OnClientDished() {
        gameInterfaceManager.DishText(++finishDishes);
    }

    protected void OnClientTipped(int clientTip) {
        gameInterfaceManager.TipText(++finishTips);
        levelCoins += clientTip;
        gameInterfaceManager.CoinsText(levelCoins);
    }

    /// <summary>
    /// Picks the ready client with the lowest ClientPercentage below 10, gives it a shot and moves
    /// it to the end of clientQueue; nothing happens if no client is ready.
    /// </summary>
    protected void OnCooktailDrunk() {
        Client clientFrustrated = null;
        float frustratedClient = 10.0f;
        foreach (Client client in clientQueue) {
            if (client.ClientPercentage() < frustratedClient) {
                if (client.ClientReady) {
                    clientFrustrated = client;
                    frustratedClient = client.ClientPercentage();
                }
            }
        }

        if (clientFrustrated != null) {
            clientFrustrated.TakeShot();
            PlayerData.levelAnalytics.cocktail++;
            clientQueue.Remove(clientFrustrated);
            clientQueue.Add(clientFrustrated);
        }
    }

    void OnClientFreezed() {
        PlayerData.levelAnalytics.freezeClients++;
    }

    void OnMultiplieCost() {
        PlayerData.levelAnalytics.multiplieCoins = true;
    }

    void OnInstantCooked() {
        PlayerData.levelAnalytics.instantCook = true;
    }

    void OnNoBurned() {
        PlayerData.levelAnalytics.noBurn = true;
    }

    protected void OnProductRemoved(Product product) {
        if (currentLevel.NoGarbage) {
            StartCoroutine(NoGarbageLose());
        }
    }

    /// <summary>
    /// Fills the first empty holder slot with a random prefab that is neither on screen nor the
    /// previous one; if no slot is empty nothing spawns. The spawn point alternates by parity of i,
    /// and every client tips when the level has a Tips target.
    /// </summary>
    void AddNewClient(int i) {
        Client clientInstance;
        int clientIndex;

        for (int j = 0; j < clientHolder.HolderElements.Length; j++) {
            if (clientHolder.HolderElements[j].childCount == 0) {
                do {
                    clientIndex = Random.Range(0, clientPrefab.Length);
                } while (clientType.Contains(clientIndex) || clientIndex == lastClient);
                lastClient = clientIndex;
                clientType.Add(clientIndex);
                clientInstance = Instantiate(clientPrefab[clientIndex], clientHolder.HolderElements[j]);
                clientInstance.transform.position = spawnClient[i % 2].position;
                if (currentLevel.Tips == 0) {
                    clientInstance.InitClient(spawnClient[i % 2].position, clientIndex, j, clientQueueTip.Count > i ? clientQueueTip[i] : false);
                } else {
                    clientInstance.InitClient(spawnClient[i % 2].position, clientIndex, j, true);
                }
                clientQueue.Add(clientInstance);
                break;
            }
        }
    }

    /// <summary>
    /// Each paused frame moves levelStartTime forward by its deltaTime, so the remaining time
    /// freezes while the level is paused or the tutorial is open.
    /// </summary>
    protected IEnumerator LevelTime() {
        float initTime = 0.0f;
        while (Time.time - levelStartTime < currentLevel.Time) {
            if (pauseLevelTime || tutorial.gameObject.activeSelf) {
                initTime += Time.deltaTime;
                levelStartTime += Time.deltaTime;
            }

            currentTime = currentLevel.Time - (Time.time - levelStartTime);

            gameInterfaceManager.UpdateTimer((int)currentTime);
            gameInterfaceManager.CloseRestaurant(currentTime <= GameConstants.CLOSE_RESTAURANT_TIME);

            yield return null;

            // Remaining time is recomputed after the yield; in the last 10 seconds the clock
            // rings.
            if ((currentLevel.Time - (Time.time - levelStartTime)) <= 10) {
                initTime = Time.time;
                gameInterfaceManager.SetTimeAnimation("LevelClockRing");
            } else {
                gameInterfaceManager.SetTimeAnimation("Idle");
            }

            // When time runs out with a target missed, LoseReason becomes Time and the panel opens
            // unless the level is already won; if the player adds time, levelStartTime has moved
            // and the loop keeps running.
            if ((currentLevel.Time - (Time.time - levelStartTime) <= 0)) {
                if (levelCoins < currentLevel.Coins
                    || finishDishes < currentLevel.Dishes || finishTips < currentLevel.Tips || comboCoins < currentLevel.Combos) {
                    gameController.LoseReason = LoseReason.Time;
                    if (!finishLevel && !IsGameWin()) {
                        gameInterfaceManager.EnablePowerUpPanel(true);
                    }
                    yield return new WaitUntil(() => finishLevel);
                    finishLevel = false;
                }
            }
        }

        gameInterfaceManager.SetTimeAnimation("Idle");
        CheckEndGame();

    }

    /// <summary>
    /// The outer loop runs one round of clients; the inner loop spawns until currentClients have
    /// been created.
    /// </summary>
    protected IEnumerator GameFlow() {
        InitLevel();

        OnGameStart.Invoke();

        if (currentLevel.LevelTutorial && PlayerData.GetLastLevelClick() == PlayerData.GetLastLevelUnlock()) {
            yield return new WaitUntil(() => tutorial.NeedClients);
        } else {
            yield return new WaitForSeconds(currentLevel.LevelStartTime);
        }

        int clientsCreated = tutorialClients;
        clientsCount = 0;

        while (currentClients != 0) {
            while (currentClients > clientsCreated) {

                // Blocks while clientQueue is full, so at most queueMaxSize clients are on screen.
                yield return new WaitUntil(() => clientQueue.Count < queueMaxSize);

                if (currentLevel.Time == 0) {
                    // Shows the closing sign while the last client of an untimed level is
                    // spawning.
                    gameInterfaceManager.CloseRestaurant(clientsCount == currentClients - 1);
                }

                // Timed levels stop spawning once remaining time is at or under
                // CLOSE_RESTAURANT_TIME; the counters then do not advance.
                if (currentLevel.Time == 0 || (currentLevel.Time != 0 && currentTime > GameConstants.CLOSE_RESTAURANT_TIME)) {
                    float initTime = Time.time;
                    AddNewClient(clientsCreated);

                    if (currentLevel.ClientsComeQuick) {
                        // Quick-arrival levels wait up to QueueTime only while the queue holds
                        // four clients, plus one second after each of the first three spawns.
                        while (Time.time < (initTime + currentLevel.QueueTime) && clientQueue.Count == 4) { yield return null; }
                        if (clientsCreated < 3) {
                            yield return new WaitForSeconds(1);
                        }
                    } else {
                        if (clientsCreated < (currentClients - 1)) {
                            // Clients in pairs wait only after odd indices, so clients 0 and 1
                            // arrive together before the pause; no wait follows the last client.
                            if (!currentLevel.ClientsComeInPair || (currentLevel.ClientsComeInPair && clientsCreated % 2 == 1)) {
                                yield return new WaitForSeconds(currentLevel.QueueTime == 0 ? 1 : currentLevel.QueueTime);
                            }
                        }
                    }

                    if (currentLevel.LevelTutorial && PlayerData.GetLastLevelClick() == PlayerData.GetLastLevelUnlock()) {
                        yield return new WaitUntil(() => clientQueue.Count <= tutorial.TutorialClients);
                    }

                    bool clientHolderVoid;
                    // Waits at least one frame and until some holder slot is empty, so
                    // AddNewClient has room next time.
                    do {
                        clientHolderVoid = false;
                        foreach (Transform element in clientHolder.HolderElements) {
                            if (element.childCount == 0) {
                                clientHolderVoid = true;
                            }
                        }
                        yield return null;
                    } while (!clientHolderVoid);

                    clientsCreated++;
                    clientsCount++;
                }
            }

            // A round ends when every client is gone. A failed untimed level sets LoseReason
            // Combo, opens the panel, resets the counters and reshuffles dishes; AddClientsToLevel
            // then makes currentClients nonzero for another round, otherwise it stays 0 and the
            // level ends.
            yield return new WaitUntil(() => clientQueue.Count == 0);
            currentClients = 0;
            if (!finishLevel && !IsGameWin() && currentLevel.Time == 0) {
                gameController.LoseReason = LoseReason.Combo;
                gameInterfaceManager.EnablePowerUpPanel(false);
                clientsCreated = 0;
                clientsCount = 0;
                if (currentLevel.LevelDish != 0) {
                    levelDishes.Shuffle();
                }
                yield return new WaitWhile(() => !finishLevel);
                finishLevel = false;
            }
        }

        // One second passes before the result is decided.
        yield return new WaitForSeconds(1.0f);
        CheckEndGame();
    }

    /// <summary>
    /// Does nothing if the level is already won; otherwise it waits two seconds, shows the tutorial
    /// in restricted mode, and loses once that closes.
    /// </summary>
    IEnumerator ClientCantGoLose() {
        if (currentLevel.ClientsCantGo && !IsGameWin()) {
            gameController.LoseReason = LoseReason.ClientCantGo;
            yield return new WaitForSeconds(2);
            tutorial.gameObject.SetActive(true);
            tutorial.RestrictTutorial();
            yield return new WaitWhile(() => tutorial.gameObject.activeInHierarchy);
            LoseGame();
        }
    }

    /// <summary>
    /// OnProductBurn fires on every call, even when the level has no NoBurn rule.
    /// </summary>
    protected IEnumerator NoBurnLose() {
        OnProductBurn.Invoke();
        if (currentLevel.NoBurn && !IsGameWin()) {
            gameController.LoseReason = LoseReason.NoBurn;
            tutorial.gameObject.SetActive(true);
            tutorial.RestrictTutorial();
            yield return new WaitWhile(() => tutorial.gameObject.activeInHierarchy);
            LoseGame();
        }
    }

    protected IEnumerator NoGarbageLose() {
        if (currentLevel.NoGarbage && !IsGameWin()) {
            gameController.LoseReason = LoseReason.Garbage;
            tutorial.gameObject.SetActive(true);
            tutorial.RestrictTutorial();
            yield return new WaitWhile(() => tutorial.gameObject.activeInHierarchy);
            LoseGame();
        }
    }
}
