/*
 * One lobster plate that collects a lobster and then a garnish, and is sold by tapping it. Its
 * element list and its three images change together: empty, then simple once AddLobster succeeds,
 * then complete once AddGarrison succeeds. Both Add methods return false when they accept the item
 * and true when they refuse it, which LobsterZone's loops rely on. A sale, or OnProductRemoved for
 * this plate, resets it to empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LobsterPlate : Product
{

    [SerializeField] private GameObject emptyPlate = null;
    [SerializeField] private GameObject simplePlate = null;
    [SerializeField] private GameObject completePlate = null;
    [SerializeField] private ParticleSystem particles = null;
    [Space] [SerializeField] private MenuLobster menuLobsterPrefab = null;
    [Header("Audio")] [SerializeField] private AudioClip food2Dish = null;

    private AudioManager audioManager;
    private SteakhouseGameManager gameManager;
    private Animator animator;

    void Start()
    {
        gameManager = (SteakhouseGameManager)GameManager.Instance;
        audioManager = AudioManager.Instance;
        animator = GetComponent<Animator>();

        productElements = new List<LobsterElements>();
        productType = ProductType.Lobster;

        ClearPlate();
    }

    private void ClearPlate()
    {
        productElements.Clear();
        emptyPlate.SetActive(true);
        simplePlate.SetActive(false);
        completePlate.SetActive(false);
        particles.Stop();
        particles.gameObject.SetActive(false);
    }

    private void SellLobster()
    {
        Client currentClient = gameManager.SellProduct(this);
        if (currentClient != null)
        {
            MenuLobster soupMenu = Instantiate(menuLobsterPrefab, transform);
            // Ingredients are copied into the menu before ClearPlate empties the list. In the
            // other order the menu would get no ingredients.
            foreach (LobsterElements element in productElements)
            {
                soupMenu.AddIngredient(element);
            }
            soupMenu.InitMove(currentClient.GetMenuPosition());
            ClearPlate();
            OnLobsterSell.Invoke();
        }
    }

    protected override void OnProductRemoved(Product product)
    {
        if (product == this) ClearPlate();
    }

    internal override int GetPrice()
    {
        // The price is the sum of the elements. A plate with lobster and garnish costs
        // Lobster[lobsterLevel - 1] plus LobsterGarrison[lobsterGarrisonLevel - 1], and an empty
        // plate costs 0.
        int totalPrice = 0;
        foreach (LobsterElements element in productElements)
        {
            switch (element)
            {
                case LobsterElements.Lobster:
                    totalPrice += gameManager.Menu.Lobster[PlayerData.lobsterLevel - 1];
                    break;
                case LobsterElements.Garrison:
                    totalPrice += gameManager.Menu.LobsterGarrison[PlayerData.lobsterGarrisonLevel - 1];
                    break;
            }
        }
        return totalPrice;
    }

    internal bool AddLobster()
    {
        // A plate holds at most one lobster; a second one is refused.
        if (!productElements.Contains(LobsterElements.Lobster))
        {
            emptyPlate.SetActive(false);
            simplePlate.SetActive(true);
            productElements.Add(LobsterElements.Lobster);
            audioManager.PlaySfxClip(food2Dish);
            animator.SetTrigger("AddElement");
            particles.gameObject.SetActive(true);
            particles.Play();

            return false;
        }

        return true;
    }

    internal bool AddGarrison()
    {
        // Garnish is accepted only while the plate shows the simple lobster image. So a lobster
        // must come first, and garnish can be added only once.
        if (!completePlate.activeSelf && simplePlate.activeSelf)
        {
            simplePlate.SetActive(false);
            completePlate.SetActive(true);
            productElements.Add(LobsterElements.Garrison);
            animator.SetTrigger("AddElement");

            return false;
        }

        return true;
    }

    public override void OnClickProduct()
    {
        ProductClick(this);
        SellLobster();
    }

    internal static event Action OnLobsterSell = delegate { };
}
