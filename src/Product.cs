/*
 * Base class for every sellable item. It caches the game controller in Awake and subscribes each
 * enabled product to the garbage removal event. It also exposes a static click event that
 * subclasses raise through ProductClick. Subclasses fill productElements with their own element
 * list and override GetPrice, OnClickProduct and OnProductRemoved. MoveProduct is a shared
 * coroutine that flies a temporary copy of an object toward a point and then destroys it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Product : MonoBehaviour
{
    /// <summary>
    /// Initialized with an empty delegate so raising it needs no null check, even with no
    /// subscribers.
    /// </summary>
    internal static event Action<Product> OnProductClick = delegate { };

    protected GameController gameController;

    protected ProductType productType;
    /// <summary>
    /// Untyped so each subclass can store a List of its own element enum; it is null until a
    /// subclass creates it.
    /// </summary>
    protected IList productElements;

    internal ProductType ProductType
    {
        get { return productType; }
    }

    internal IList ProductElements
    {
        get { return productElements; }
    }

    private void Awake()
    {
        gameController = GameController.Instance;
    }

    protected virtual void OnEnable()
    {
        // Every enabled product receives each removal, so overrides must compare the argument with
        // this.
        Garbage.OnProductRemove += OnProductRemoved;
    }

    protected virtual void OnDisable()
    {
        Garbage.OnProductRemove -= OnProductRemoved;
    }

    protected void ProductClick(Product product)
    {
        OnProductClick(product);
    }

    /// <summary>
    /// The base price is 0; subclasses override this to sum their elements.
    /// </summary>
    internal virtual int GetPrice()
    {
        return 0;
    }

    internal virtual void GeneratePosibleProducts()
    { }

    /// <summary>
    /// Maps a product type to its localization key; any type not listed returns an empty string.
    /// </summary>
    internal static string GetProductTypeLocationString(ProductType productType)
    {
        string translationString = string.Empty;
        switch (productType)
        {
            case ProductType.Pancake:
                translationString = "Shop_Ingredient_Pancakes";
                break;
            case ProductType.Smoothie:
                translationString = "Shop_Ingredient_Smoothie_W1_R1";
                break;
            case ProductType.Burger:
                translationString = "Shop_Ingredient_Burger";
                break;
            case ProductType.HotDog:
                translationString = "Shop_Ingredient_Hotdog";
                break;
            case ProductType.Milkshake:
                translationString = "Shop_Ingredient_Milkshake";
                break;
            case ProductType.Chips:
                translationString = "Shop_Ingredient_Potatoes";
                break;
            case ProductType.Pizza:
                translationString = "Shop_Ingredient_Pizza";
                break;
            case ProductType.ChickenWings:
                translationString = "Shop_Ingredient_ChickenWing";
                break;
            case ProductType.PizzaSoda:
                translationString = "Shop_Ingredient_SodaQuality";
                break;
            case ProductType.Beef:
                translationString = "Shop_Ingredient_Beef";
                break;
            case ProductType.Lobster:
                translationString = "Shop_Ingredient_Lobster";
                break;
            case ProductType.Soup:
                translationString = "Shop_Ingredient_Soup";
                break;
            case ProductType.Coffee:
                translationString = "Shop_Ingredient_Coffee";
                break;
            case ProductType.Cheesecake:
                translationString = "Shop_Ingredient_Cheesecake";
                break;
            case ProductType.Fish:
                translationString = "Shop_Ingredient_Squid";
                break;
            case ProductType.Espetos:
                translationString = "Shop_Ingredient_Sardines";
                break;
            case ProductType.Boquerones:
                translationString = "Shop_Ingredient_Boquerones";
                break;
            case ProductType.Gazpacho:
                translationString = "Shop_Ingredient_Gazpacho";
                break;
            case ProductType.Paella:
                translationString = "Shop_Ingredient_Paella";
                break;
            case ProductType.PaellaDrink:
                translationString = "Shop_Ingredient_Juice";
                break;
            case ProductType.CocaDeLlanda:
                translationString = "Shop_Ingredient_CocaLlanda";
                break;
            case ProductType.OllaValencina:
                translationString = "Shop_Ingredient_ValencianPot";
                break;
            case ProductType.Cocido:
                translationString = "Shop_Ingredient_Cocido";
                break;
            case ProductType.Fryer:
                translationString = "Shop_Ingredient_FryerCocido";
                break;
            case ProductType.Ham:
                translationString = "Shop_Ingredient_CocidoHam";
                break;
            case ProductType.Beer:
                translationString = "Shop_Ingredient_CocidoDrink";
                break;
        }

        return translationString;
    }

    protected virtual void OnProductRemoved(Product product) { }

    public virtual void OnClickProduct() { }

    protected IEnumerator MoveProduct(Vector3 targetPosition, GameObject product)
    {
        GameObject go = Instantiate(product, transform);
        float startTime = Time.time;
        float animTime = 1f;
        // The loop runs while the copy is more than 1 unit from the target.
        float distance = Vector2.Distance(go.transform.position, targetPosition);

        while (distance > 1f)
        {
            float currentTime = Time.time - startTime;
            // Each frame lerps from the current position with a fraction that grows with elapsed
            // time, so the motion eases out. Once a second has passed, the clamped fraction 1 puts
            // the copy on the target and ends the loop. For example, at 0.5 s the copy covers half
            // of the remaining gap that frame.
            go.transform.position = Vector2.Lerp(go.transform.position, targetPosition, currentTime / animTime);
            // The scale shrinks toward half size on the same schedule.
            go.transform.localScale = Vector2.Lerp(go.transform.localScale, Vector2.one * .5f, currentTime / animTime);
            distance = Vector2.Distance(go.transform.position, targetPosition);

            yield return null;
        }

        // One more frame passes at the target before the copy is destroyed.
        yield return null;

        Destroy(go.gameObject);
    }
}
