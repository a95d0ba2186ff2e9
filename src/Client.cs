/*
 * Runs one customer's visit. InitClient resets the graphics, speed and tip flag. ClientWait walks
 * the client to its parent's x, opens its menu and runs a ClientTimer countdown while switching
 * mood graphics. ExitClient pays or leaves angry, then walks to despawnPoint and destroys the
 * object. Served dishes shrink out of the menu through AnimMenu, which ends the visit once
 * clientService reaches zero. currentLevel and clientService are read but never assigned here, so
 * other code must set them before ClientWait runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Client : MonoBehaviour
{
    [SerializeField] protected ClientTimer clientTimer;
    [SerializeField] protected ClientTip tipPrefab;
    [SerializeField] protected GameObject moneyPrefab;
    /// <summary>
    /// Shown only while canTip is true and the timer is at or above half; hidden once patience
    /// drops below half.
    /// </summary>
    [SerializeField] protected GameObject tipMark;
    /// <summary>
    /// Mirrors FreezeClients.Instance.Enable on every frame of the wait loop.
    /// </summary>
    [SerializeField] protected GameObject frostPanel;

    [Header("Graphics")]
    [SerializeField] protected GameObject clientVeryAngry;
    [SerializeField] protected GameObject clientAngry;
    [SerializeField] protected GameObject clientHappy;
    [SerializeField] protected GameObject clientVeryHappy;

    [Header("Menu")]
    [SerializeField] protected Transform menuPanel;
    [SerializeField] protected Transform menuHolder;
    /// <summary>
    /// Indexed by clientCombo - 3, so it needs entries for combo values 3, 4 and 5.
    /// </summary>
    [SerializeField] protected ComboText[] comboPrefab;

    /// <summary>
    /// The empty delegates let the events be raised without a null check. The events are static, so
    /// a listener hears from every client.
    /// </summary>
    public static event Action OnClientInit=delegate { };
    public static event Action<Client> OnClientGo = delegate { };
    public static event Action<Client> OnClientDestroy = delegate { };
    public static event Action OnClientGoNoServed = delegate { };
    public static event Action OnClientDish = delegate { };
    public static event Action OnClientServed = delegate { };
    public static event Action OnClientTip= delegate { };

    public static bool firstClient;
    /// <summary>
    /// Static counter, shared by all clients, of how many started with two thirds of their wait
    /// removed; ClientWait compares it with currentLevel.InstanceClients.
    /// </summary>
    public static int tutorialClients;

    protected Animator animator;
    protected PizzaMenuSO menu;

    protected LevelSO currentLevel;
    protected GameManager gameManager;

    /// <summary>
    /// Zero means nothing is left to serve. AnimMenu finishes the visit at zero, and BuyProduct
    /// only adds time while it is at least one.
    /// </summary>
    protected int clientService;
    protected int clientType;
    protected int plateProbability;
    protected int clientPosition;

    

    protected float clientSpeed;
    protected float happyTime;
    protected float menuPrice;

    protected bool canTip;
    /// <summary>
    /// True only from arriving at the counter until ExitClient starts.
    /// </summary>
    protected bool clientReady;
    /// <summary>
    /// Set at the start of ExitClient and checked before starting it, so the exit runs once even
    /// though both ClientWait and FinishClient can start it.
    /// </summary>
    protected bool clientExit;
    protected bool clientServed;
    /// <summary>
    /// While true, the wait loop keeps running even with an empty timer; TakeShot and an active
    /// freeze clear it.
    /// </summary>
    protected bool blockedClient;

    protected Vector2 despawnPoint;

    /// <summary>
    /// FinishClient stops this coroutine when the client is served before the wait ends.
    /// </summary>
    protected Coroutine waitcoroutine;
    protected List<ProductType> clientProducts = new List<ProductType>();

    /// <summary>
    /// Static, so all clients share one value. OnCombed writes it, and the next AnimMenu that sees
    /// 3 to 5 shows the matching ComboText and resets it to 0.
    /// </summary>
    static int clientCombo;
    public int ClientType { get { return clientType; } }
    public bool ClientReady { get { return clientReady; } }
    public int ClientService { get { return clientService; } }

    private void OnEnable()
    {
        // A client enabled while the tutorial object is active starts paused; OnTutorialFinished
        // resumes it.
        if (Tutorial.Instance != null && Tutorial.Instance.gameObject.activeInHierarchy)
        {
            PauseClient();
        }

        Tutorial.OnTutorialStart += OnTutorialStarted;
        Tutorial.OnTutorialFinish += OnTutorialFinished;

        ComboPanel.OnCombo += OnCombed;
    }

    private void OnDisable()
    {
        Tutorial.OnTutorialStart -= OnTutorialStarted;
        Tutorial.OnTutorialFinish -= OnTutorialFinished;

        ComboPanel.OnCombo -= OnCombed;
    }

    /// <summary>
    /// Ends the wait early. It stops waitcoroutine so the wait loop cannot start its own exit, then
    /// starts ExitClient unless an exit is already running.
    /// </summary>
    void FinishClient()
    {
        StopCoroutine(waitcoroutine);
        if(!clientExit)StartCoroutine(ExitClient());
    }

    void ClientVeryHappy()
    {
        clientVeryAngry.SetActive(false);
        clientAngry.SetActive(false);
        clientHappy.SetActive(false);
        clientVeryHappy.SetActive(true);
    }

    void ClientHappy()
    {
        clientVeryAngry.SetActive(false);
        clientAngry.SetActive(false);
        clientHappy.SetActive(true);
        clientVeryHappy.SetActive(false);
    }

    void ClientAngry()
    {
        clientVeryAngry.SetActive(false);
        clientAngry.SetActive(true);
        clientHappy.SetActive(false);
        clientVeryHappy.SetActive(false);
    }

    void ClientVeryAngry()
    {
        clientVeryAngry.SetActive(true);
        clientAngry.SetActive(false);
        clientHappy.SetActive(false);
        clientVeryHappy.SetActive(false);
    }


    /// <summary>
    /// Draws how many plates the client wants. Each plate count is weighted by how many entries it
    /// adds. For example, OnePlate 2, TwoPlate 1 and ThreePlate 0 give [1,1,2], so one plate comes
    /// up two times in three. With all three counts at zero the list is empty and indexing it
    /// throws.
    /// </summary>
    protected void MaxPlateProbability()
    {
        if (currentLevel.LevelDish == 0)
        {
            List<int> probabilities = new List<int>();
            for (int i = 0; i < currentLevel.OnePlate; i++) probabilities.Add(1);
            for (int i = 0; i < currentLevel.TwoPlate; i++) probabilities.Add(2);
            for (int i = 0; i < currentLevel.ThreePlate; i++) probabilities.Add(3);

            SnzUtils.Shuffle(probabilities);

            int randomDraw = UnityEngine.Random.Range(0, probabilities.Count);
            plateProbability = probabilities[randomDraw];
        }
        else plateProbability = gameManager.GetClientDishQuantity();
        
    }

    protected virtual void CalculateMenuPrice()
    {
    }

    /// <summary>
    /// Resets per-visit state before the client walks in. Speed is read from the level at this
    /// moment. GameManager.Instance must already exist.
    /// </summary>
    public virtual void InitClient(Vector3 despawnPoint, int clientType, int clientPosition, bool clientTip)
    {
        gameManager = GameManager.Instance;
        animator = GetComponent<Animator>();
        frostPanel.SetActive(false);
        ClientHappy();

        clientSpeed = gameManager.CurrentLevel.ClientMovementSpeed;
        this.despawnPoint = despawnPoint;
        this.clientType = clientType;
        this.clientPosition = clientPosition;
        clientExit = false;
        canTip = clientTip;
        tipMark.SetActive(canTip);
    }

    public virtual bool CheckProduct(Product product)
    {
        return false;
    }

    public Vector3 GetMenuPosition()
    {
        return menuHolder.transform.position;
    }

    public void PauseClient()
    {
        clientTimer.PauseTimer();
    }

    public void ResumeClient()
    {
        clientTimer.ResumeTimer();
    }

    /// <summary>
    /// Adds a share of the full wait time while service is still owed. For example, ClientWaitTime
    /// 20 and IncreaseTimePercent 10 add 2 seconds.
    /// </summary>
    public void BuyProduct()
    {
        if (clientService >= 1)
            clientTimer.AddTime((currentLevel.ClientWaitTime) * (currentLevel.IncreaseTimePercent / 100f));
    }

    /// <summary>
    /// Unblocks the client, refills the timer and activates the cocktail holder slot at this
    /// client's position.
    /// </summary>
    public void TakeShot()
    {
        blockedClient = false;
        clientTimer.ResetTimer();
        gameManager.CocktailHolder.HolderElements[clientPosition].gameObject.SetActive(true);
    }

    public float ClientPercentage()
    {
        return clientTimer.GetTimerPercent();
    }

    /// <summary>
    /// Shrinks a served dish entry, raises OnClientDish, may show a combo in its place, then
    /// destroys the entry.
    /// </summary>
    protected IEnumerator AnimMenu(Transform menuElement)
    {
        float startTime = Time.time;
        float animTime = 0.2f;
        int sibling = menuElement.GetSiblingIndex();

        while (Time.time < startTime + animTime)
        {
            float currentTime = Time.time - startTime;
            // The lerp factor is elapsed seconds, at most 0.2, applied to the current scale each
            // frame, so the shrink compounds. The scale is snapped to zero after the loop.
            menuElement.localScale = Vector3.Lerp(menuElement.localScale, Vector3.one * 0.2f, currentTime);
            yield return null;
        }

        menuElement.localScale = Vector3.zero;
        OnClientDish();

        if (clientCombo >= 3 && clientCombo <= 5)
        {
            // Combo 4 picks comboPrefab[1]. Placing it at the removed entry's sibling index makes
            // it take that slot in the menu.
            ComboText combo= Instantiate(comboPrefab[clientCombo-3], menuHolder);
            combo.transform.SetSiblingIndex(sibling);
            combo.InitCombo(clientCombo);
            clientCombo = 0;
        }

        Destroy(menuElement.gameObject);

        // clientServed keeps the served path from running twice if several dish animations finish
        // after service hits zero.
        if (clientService == 0 && !clientServed)
        {
            clientServed = true;
            FinishClient();
            OnClientServed();
        }
    }

    protected IEnumerator ClientWait()
    {
        bool clientFreeze = false;
        clientReady = false;
        menuPanel.gameObject.SetActive(false);

        transform.parent.transform.SetAsFirstSibling();

        // Approaches the parent from whichever side the client starts on, stopping once within 0.1
        // units of its x.
        if (transform.position.x < transform.parent.position.x)
        {
            while (transform.position.x < transform.parent.position.x-0.1f)
            {
                transform.position = Vector2.MoveTowards(transform.position, transform.parent.position, clientSpeed * Time.deltaTime);
                yield return null;
            }
        }

        else
        {
            while (transform.position.x > transform.parent.position.x+0.1f)
            {
                transform.position = Vector2.MoveTowards(transform.position, transform.parent.position, clientSpeed * Time.deltaTime);
                yield return null;
            }
        }

        OnClientInit();
        animator.SetBool("Idle", true);
        clientReady = true;

        menuPanel.gameObject.SetActive(true);
        // Reparenting takes the menu out of the client's hierarchy, so destroying the client would
        // not remove it; CloseMenu destroys it on its own.
        menuPanel.SetParent(gameManager.MenuHolder);

        clientTimer.gameObject.SetActive(true);
        clientTimer.InitTimer(currentLevel.ClientWaitTime);

        // Applies only while the level's InstanceClients quota is unused and the player is on the
        // latest unlocked level. For a 30-second wait, 20 seconds are removed.
        if(currentLevel.InstanceClients!=0 && tutorialClients<currentLevel.InstanceClients && PlayerData.GetLastLevelClick()==PlayerData.GetLastLevelUnlock())
        {
            clientTimer.RemoveTime(2f * (currentLevel.ClientWaitTime / 3f));
            tutorialClients++;
        }

        // Runs until the timer is empty, but keeps going while blockedClient is set.
        while (clientTimer.GetTimerPercent() != 0 || blockedClient)
        {
            // While a freeze is active, the timer is reset every frame with the flag set, and any
            // block is cleared.
            if (FreezeClients.Instance.Enable)
            {
                clientFreeze = true;
                blockedClient = false;
                clientTimer.ResetTimer(true);
            }
            
            // When the freeze ends, the timer is reset once more without the flag before the
            // normal countdown continues.
            if (clientFreeze && !FreezeClients.Instance.Enable)
            {
                clientFreeze = false;
                clientTimer.ResetTimer();
            }

            // For example, 0.6 shows happy and the tip mark, 0.3 shows angry, and 0.1 shows very
            // angry.
            if (clientTimer.GetTimerPercent() >= 0.5f)
            {
                tipMark.SetActive(canTip);
                ClientHappy();
            }

            else if (clientTimer.GetTimerPercent() < 0.5f)
            {
                tipMark.SetActive(false);
                if (clientTimer.GetTimerPercent() < 0.25f)
                {
                    ClientVeryAngry();
                }
                else
                {
                    ClientAngry();
                }
            }

            // An active freeze overrides the mood chosen above.
            if(FreezeClients.Instance.Enable)
            {
                ClientHappy();
            }

            frostPanel.SetActive(FreezeClients.Instance.Enable);
            

            yield return null;
        }

        // On blocking levels the client stays, even with an empty timer, until clientService
        // reaches zero.
        if(currentLevel.BlockClients && PlayerData.GetLastLevelClick() == PlayerData.GetLastLevelUnlock()) yield return new WaitUntil(() => clientService == 0);      

        if (!clientExit)  StartCoroutine(ExitClient());
    }

    protected IEnumerator ExitClient()
    {
        clientExit = true;
        clientReady = false;

        // Served path: money always drops into this position's tip slot, and a tip is added only
        // if the timer is still above half.
        if (clientService == 0)
        {
            Instantiate(moneyPrefab, gameManager.TipHolder.HolderElements[clientPosition]);

            if (canTip && clientTimer.GetTimerPercent() > 0.5f)
            {
                OnClientTip();
                ClientTip tip = Instantiate(tipPrefab, gameManager.TipHolder.HolderElements[clientPosition]);
                // Tip is rounded up. For example, menuPrice 12 and TipPercent 15 give 1.8, which
                // becomes 2 coins.
                tip.TipCoins = Mathf.CeilToInt(menuPrice * (currentLevel.TipPercent / 100f));
                menuPanel.GetComponent<Animator>().SetTrigger("Tip");
            }

            ClientVeryHappy();

            StartCoroutine(CloseMenu());

            // Waits one frame so the very happy animator has entered its clip before the clip
            // length is read.
            yield return null;
            AnimatorClipInfo[] currentClipInfo = clientVeryHappy.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0);
            yield return new WaitForSeconds(currentClipInfo[0].clip.length);

            ClientHappy();
        }

        else
        {
            // Unserved path: the menu closes, and after half a second the client turns very angry
            // and OnClientGoNoServed fires.
            StartCoroutine(CloseMenu());

            yield return new WaitForSeconds(0.5f);

            ClientVeryAngry();
            OnClientGoNoServed();
        }

        animator.SetBool("Idle", false);

        transform.parent.transform.SetAsFirstSibling();
        OnClientGo(this);

        // Aims one unit past despawnPoint in the direction of travel; the loop ends on the first
        // frame the client's x passes despawnPoint.x.
        if (transform.position.x < despawnPoint.x)
        {
            while (transform.position.x < despawnPoint.x)
            {
                transform.position = Vector2.MoveTowards(transform.position, new Vector2(despawnPoint.x+1,despawnPoint.y), clientSpeed * Time.deltaTime);
                yield return null;
            }
        }

        else
        {
            while (transform.position.x > despawnPoint.x)
            {
                transform.position = Vector2.MoveTowards(transform.position, new Vector2(despawnPoint.x - 1, despawnPoint.y), clientSpeed * Time.deltaTime);
                yield return null;
            }
        }

        // Listeners hear OnClientDestroy while the object still exists.
        OnClientDestroy(this);
        Destroy(gameObject);

    }

    /// <summary>
    /// Gives the close animation 0.75 seconds to play before destroying the detached menu panel.
    /// </summary>
    protected IEnumerator CloseMenu()
    {
        yield return new WaitForSeconds(0.5f);
        menuPanel.GetComponent<Animator>().SetTrigger("Close");
        yield return new WaitForSeconds(0.75f);
        Destroy(menuPanel.gameObject);
    }

    void OnTutorialStarted()
    {
        PauseClient();
    }

    void OnTutorialFinished()
    {
        ResumeClient();
    }

    /// <summary>
    /// Stores the latest combo count in the shared static field; comboCoins is not read.
    /// </summary>
    void OnCombed(int comboCounter,int comboCoins)
    {
        clientCombo = comboCounter;
    }
}
