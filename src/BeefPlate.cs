/*
 * Builds a steak dish on a plate one element at a time and sells it to a waiting client. The add
 * methods reveal the beef, the mashed side or the asparagus and record each one in
 * productElements. GetPrice walks that list to sum per-element menu prices at the player's upgrade
 * levels. Clicking the plate asks the game manager for a client. On success, a MenuBeef copy
 * carrying the same elements flies to that client's menu spot and the plate is cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BeefPlate : Product
{
    [SerializeField] private GameObject beef;
    [SerializeField] private GameObject mashedPod;
    [SerializeField] private GameObject asparagus;
    [SerializeField] private ParticleSystem particles;
    [Space]
    [SerializeField] private MenuBeef menuBeefPrefab;

    [Header("Audio")]
    [SerializeField] private AudioClip food2DishSound;

    internal static event Action OnBeefSell = () => { };

    AudioManager audioManager;
    SteakhouseGameManager gameManager;

    Animator animator;

    private void Start()
    {
        gameManager = (SteakhouseGameManager)GameManager.Instance;
        audioManager = AudioManager.Instance;

        animator = GetComponent<Animator>();

        // The element list is created here, so ClearPlate and the add methods rely on Start having
        // run.
        productElements = new List<BeefElements>();

        productType = ProductType.Beef;

        ClearPlate();
    }

    private void ClearPlate()
    {
        productElements.Clear();
        beef.SetActive(false);
        mashedPod.SetActive(false);
        asparagus.SetActive(false);
        particles.Stop();
        particles.gameObject.SetActive(false);
    }

    private void SellBeef()
    {
        // A null client means no sale took place, and the plate stays as it is.
        Client client = gameManager.SellProduct(this);

        if (client != null)
        {
            MenuBeef menuBeef = Instantiate(menuBeefPrefab, transform);
            foreach (BeefElements be in productElements)
            {
                menuBeef.AddIngredient(be);
            }
            menuBeef.InitMove(client.GetMenuPosition());

            // Cleared only after the elements were copied into the MenuBeef, since clearing
            // empties productElements.
            ClearPlate();

            OnBeefSell();
        }
    }

    protected override void OnProductRemoved(Product product)
    {
        if (product == this)
        {
            ClearPlate();
        }
    }

    internal override int GetPrice()
    {
        int price = 0;

        foreach (BeefElements be in productElements)
        {
            // Example: beef plus asparagus at meat level 2 and asparagus level 1 gives Beefs[1] +
            // BeefsAsparagus[0].
            switch (be)
            {
                case BeefElements.Beef:
                    price += gameManager.Menu.Beefs[PlayerData.beefMeatLevel - 1];
                    break;
                case BeefElements.MashedPod:
                    price += gameManager.Menu.BeefsMashedPod[PlayerData.beefMashedPodLevel - 1];
                    break;
                case BeefElements.Asparagus:
                    price += gameManager.Menu.BeefsAsparagus[PlayerData.beefAsparagusLevel - 1];
                    break;
            }
        }

        return price;
    }

    /// <summary>
    /// Returns false when the element was added and true when it was already there, the same
    /// convention the two side methods use.
    /// </summary>
    internal bool AddBeef()
    {
        if (beef.activeSelf == false)
        {
            beef.SetActive(true);
            productElements.Add(BeefElements.Beef);
            audioManager.PlaySfxClip(food2DishSound);
            animator.SetTrigger("AddElement");
            particles.gameObject.SetActive(true);
            particles.Play();
            return false;
        }
        return true;
    }

    internal bool AddMashedPod()
    {
        // Sides need the beef on the plate first, and each side can be added only once.
        if (mashedPod.activeSelf == false && beef.activeSelf)
        {
            mashedPod.SetActive(true);
            productElements.Add(BeefElements.MashedPod);
            animator.SetTrigger("AddElement");
            return false;
        }
        return true;
    }

    internal bool AddAsparagus()
    {
        if (asparagus.activeSelf == false && beef.activeSelf)
        {
            asparagus.SetActive(true);
            productElements.Add(BeefElements.Asparagus);
            animator.SetTrigger("AddElement");
            return false;
        }
        return true;
    }

    public override void OnClickProduct()
    {
        ProductClick(this);
        SellBeef();
    }
}
