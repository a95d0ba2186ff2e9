/*
 * Runs a pizza-shop level. Awake stores the controller's current level as a pizza level,
 * SyncGameMemory reads upgrade values from player levels, ActiveGameElements turns stations on or
 * off from those values, and InitLevel fills a shuffled bag of recipes. The public Sell methods
 * re-sort the client queue and serve the first ready client whose order matches the item, then
 * show its price, doubled when the multiplier is on. Handlers added in OnEnable and removed in
 * OnDisable react to pizzas sent to the garbage, pizzas overcooking and the tutorial ending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PizzaGameManager : GameManager
{
	[Header("Pizzas Game Manager"), Space, SerializeField]
	protected PizzaMenuSO menu;

	public float KneadTime
	{
		get
		{
			return this.kneadTime;
		}
	}

	public float CookTime
	{
		get
		{
			return this.cookTime;
		}
	}

	public float OvercookTime
	{
		get
		{
			return this.overcookTime;
		}
		set
		{
			this.overcookTime = value;
		}
	}

	public int MaxDough
	{
		get
		{
			return this.maxDough;
		}
	}

	public int MaxPizzaBox
	{
		get
		{
			return this.maxPizzaBox;
		}
	}

	public int MaxBox
	{
		get
		{
			return this.maxBox;
		}
	}

	public Pizza PizzaPrefab
	{
		get
		{
			return this.pizzaPrefab;
		}
	}

	public PizzaBox PizzaBox
	{
		get
		{
			return this.pizzaBox;
		}
	}

	public List<PizzaIngredients> LevelPizzasBag
	{
		get
		{
			return this.levelPizzasBag;
		}
		set
		{
			this.levelPizzasBag = value;
		}
	}

	public Holder PizzaHolder
	{
		get
		{
			return this.pizzaHolder;
		}
	}

	public Furnace Furnace
	{
		get
		{
			return this.furnace;
		}
	}

	public PizzaMenuSO Menu
	{
		get
		{
			return this.menu;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// The cast throws if the controller's current level is not a PizzaLevelSO; afterwards the
		// base field and the typed field hold the same object.
		base.currentLevel = (this._currentLevel = (PizzaLevelSO)GameController.Instance.CurrentLevel);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		Garbage.OnPizzaRemove += this.RemovePizza;
		Pizza.OnPizzaOvercook += this.onPizzaOvercooked;
		Tutorial.OnTutorialFinish += this.OnTutorialFinished;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		Garbage.OnPizzaRemove -= this.RemovePizza;
		Pizza.OnPizzaOvercook -= this.onPizzaOvercooked;
		Tutorial.OnTutorialFinish -= this.OnTutorialFinished;
	}

	protected override void InitLevel()
	{
		base.InitLevel();
		this.GenerateLevelPizzas();
	}

	protected override void SyncGameMemory()
	{
		// Upgrade arrays are read at level minus one, so these levels count from 1: a dough level
		// of 3 reads KneadTime[2], and a level of 0 would throw.
		this.maxBox = PlayerData.boxLevel;
		this.maxDough = PlayerData.doughLevel;
		this.pizzaUpgrades = (PizzaUpgradesSO)gameController.CurrentUpgrades;
		this.kneadTime = this.pizzaUpgrades.KneadTime[PlayerData.doughLevel - 1];
		this.cookTime = this.pizzaUpgrades.FurnaceCookTime[PlayerData.furnaceLevel - 1];
		this.overcookTime = this.pizzaUpgrades.FurnaceOvercookTime[PlayerData.furnaceLevel - 1];
		this.maxPizzaBox = this.pizzaUpgrades.MaxBoxPizzas;
	}

	protected override void ActiveGameElements()
	{
		// Dough slot i is shown only while i < maxDough, so with maxDough 2 slots 0 and 1 are
		// visible.
		for (int i = 0; i < this.pizzaUpgrades.MaxDough; i++)
		{
			this.doughHolder.HolderElements[i].gameObject.SetActive(i < this.maxDough);
		}
		for (int j = 0; j < this.pizzaUpgrades.MaxSodaLevel; j++)
		{
			// This uses <=, so a soda level of 0 still shows one soda slot.
			this.sodaHolder.HolderElements[j].gameObject.SetActive(j <= PlayerData.sodaLevel);
		}
		// Every plate and pizza slot is hidden first, so the loops below decide exactly what is
		// visible.
		foreach (GameObject plate in this.pizzaPlates)
		{
			plate.SetActive(false);
		}
		foreach (Transform holderElement in this.pizzaHolder.HolderElements)
		{
			holderElement.gameObject.SetActive(false);
		}
		// One plate fewer than dough slots is shown: maxDough 3 gives 2 plates and 3 pizza slots.
		for (int k = 0; k < this.maxDough - 1; k++)
		{
			this.pizzaPlates[k].SetActive(true);
		}
		for (int l = 0; l < this.maxDough; l++)
		{
			this.pizzaHolder.HolderElements[l].gameObject.SetActive(true);
		}
		// The fryer appears only when the level allows clients who order chicken wings.
		this.fryerZone.SetActive(this._currentLevel.MaxClientChickenWings != 0);
	}

	private void GenerateLevelPizzas()
	{
		List<PizzaIngredients> recipes = new List<PizzaIngredients>();
		// Each level ingredient becomes a full recipe that includes its base; ingredients missing
		// from the switch leave the list empty and are dropped by the count check below.
		foreach (Ingredients ingredients in this._currentLevel.Ingredients)
		{
			PizzaIngredients pizzaIngredients = new PizzaIngredients();
			Ingredients ingredients2 = ingredients;
			if (ingredients2 != Ingredients.Cheese)
			{
				switch (ingredients2)
				{
				case Ingredients.Jam:
					pizzaIngredients.AddIngredient(Ingredients.Tomato);
					pizzaIngredients.AddIngredient(Ingredients.Cheese);
					pizzaIngredients.AddIngredient(Ingredients.Jam);
					break;
				case Ingredients.Bacon:
					pizzaIngredients.AddIngredient(Ingredients.Tomato);
					pizzaIngredients.AddIngredient(Ingredients.Cheese);
					pizzaIngredients.AddIngredient(Ingredients.Bacon);
					break;
				case Ingredients.Mushroom:
					pizzaIngredients.AddIngredient(Ingredients.Tomato);
					pizzaIngredients.AddIngredient(Ingredients.Cheese);
					pizzaIngredients.AddIngredient(Ingredients.Jam);
					pizzaIngredients.AddIngredient(Ingredients.Mushroom);
					break;
				case Ingredients.Olives:
					pizzaIngredients.AddIngredient(Ingredients.Tomato);
					pizzaIngredients.AddIngredient(Ingredients.Cheese);
					pizzaIngredients.AddIngredient(Ingredients.Bacon);
					pizzaIngredients.AddIngredient(Ingredients.Olives);
					break;
				}
			}
			else
			{
				pizzaIngredients.AddIngredient(Ingredients.Tomato);
				pizzaIngredients.AddIngredient(Ingredients.Cheese);
			}
			if (pizzaIngredients.IngredientsList.Count != 0)
			{
				// A plain tomato and cheese recipe is kept only on levels that allow it.
				if (ingredients == Ingredients.Cheese && this._currentLevel.CanMargherita)
				{
					recipes.Add(pizzaIngredients);
				}
				else if (ingredients != Ingredients.Cheese)
				{
					recipes.Add(pizzaIngredients);
				}
			}
		}
		// Each recipe is appended 20 times as the same object, without clearing the bag first;
		// three recipes add 60 entries.
		foreach (PizzaIngredients item in recipes)
		{
			for (int i = 0; i < 20; i++)
			{
				this.levelPizzasBag.Add(item);
			}
		}
		LorribexUtils.Shuffle<PizzaIngredients>(this.levelPizzasBag);
	}

	private bool CheckClient(Pizza pizza)
	{
		// Clients are sorted by ascending ClientPercentage, so the lowest value is offered the
		// item first; foreach then casts every entry to ClientPizza.
		this.clientQueue = Enumerable.ToList<Client>(Enumerable.OrderBy<Client, float>(this.clientQueue, (Client order) => order.ClientPercentage()));
		foreach (ClientPizza clientPizza in this.clientQueue)
		{
			if (clientPizza.ClientReady && clientPizza.CurrentPizzas != 0)
			{
				// The first wanted recipe that matches the pizza wins, and the method returns at
				// once.
				foreach (PizzaIngredients clientIngredients in clientPizza.ClientIngredient)
				{
					if (this.CheckIngredients(clientIngredients, pizza))
					{
						clientPizza.BuyPizza(pizza);
						// The price is computed from the menu before it is read for display.
						pizza.GetIngredients().CalculatePrice(this.menu);
						if (gameController.EnableMultiplieCost)
						{
							this.ShowPrice(pizza.GetIngredients().Price * 2, clientPizza);
						}
						else
						{
							this.ShowPrice(pizza.GetIngredients().Price, clientPizza);
						}
						clientPizza.BuyProduct();
						this.ProductSell(pizza);
						PizzaGameManager.OnPizzaSell();
						this.ClearBox(pizza);
						pizza.SellPizza(clientPizza);
						return true;
					}
				}
			}
		}
		return false;
	}

	private Client CheckClient(Soda soda)
	{
		this.clientQueue = Enumerable.ToList<Client>(Enumerable.OrderBy<Client, float>(this.clientQueue, (Client order) => order.ClientPercentage()));
		foreach (ClientPizza clientPizza in this.clientQueue)
		{
			// BuySoda runs only after the readiness and count checks pass; if it returns false,
			// the next client is tried.
			if (clientPizza.ClientReady && clientPizza.CurrentSodas != 0 && clientPizza.BuySoda(soda))
			{
				if (gameController.EnableMultiplieCost)
				{
					// The soda price is indexed by the quality level directly, not by level minus
					// one.
					this.ShowPrice(this.menu.Soda[PlayerData.sodaQualityLevel] * 2, clientPizza);
				}
				else
				{
					this.ShowPrice(this.menu.Soda[PlayerData.sodaQualityLevel], clientPizza);
				}
				clientPizza.BuyProduct();
				this.ProductSell(soda);
				return clientPizza;
			}
		}
		return null;
	}

	private bool CheckClient(ChickenWing chickenWing)
	{
		this.clientQueue = Enumerable.ToList<Client>(Enumerable.OrderBy<Client, float>(this.clientQueue, (Client order) => order.ClientPercentage()));
		foreach (ClientPizza clientPizza in this.clientQueue)
		{
			if (clientPizza.ClientReady && clientPizza.CurrentWings != 0 && clientPizza.BuyChickenWing(chickenWing))
			{
				// Sauced wings add the BBQ sauce price: a wing at 5 plus sauce at 2 shows 7, or 14
				// with the multiplier.
				int wingPrice = this.menu.ChickenWing[PlayerData.chickenWingLevel];
				if (chickenWing.ChickenWingType == ChickenWingType.Sauce)
				{
					wingPrice += this.menu.SauceBbq[PlayerData.sauceBbqLevel];
				}
				if (gameController.EnableMultiplieCost)
				{
					this.ShowPrice(wingPrice * 2, clientPizza);
				}
				else
				{
					this.ShowPrice(wingPrice, clientPizza);
				}
				clientPizza.BuyProduct();
				chickenWing.SellChickenWing(clientPizza);
				this.ProductSell(chickenWing);
				return true;
			}
		}
		return false;
	}

	private bool CheckIngredients(PizzaIngredients clientIngredients, Pizza pizza)
	{
		// A match needs equal ingredient counts and every requested ingredient present on the
		// pizza, in any order.
		if (clientIngredients.IngredientsList.Count == pizza.GetIngredients().IngredientsList.Count)
		{
			foreach (Ingredients ingredient in clientIngredients.IngredientsList)
			{
				if (!pizza.GetIngredients().Contain(ingredient))
				{
					return false;
				}
			}
		}
		else
		{
			return false;
		}
		return true;
	}

	public void SellPizza(Pizza pizza)
	{
		// With an empty queue nothing happens; the match result is not returned.
		if (this.clientQueue.Count != 0)
		{
			this.CheckClient(pizza);
		}
	}

	public Client SellSoda(Soda soda)
	{
		if (this.clientQueue.Count != 0)
		{
			return this.CheckClient(soda);
		}
		return null;
	}

	public bool SellChickenWing(ChickenWing chickenWing)
	{
		// The && skips CheckClient when the queue is empty.
		return this.clientQueue.Count != 0 && this.CheckClient(chickenWing);
	}

	private void RemovePizza(Pizza pizza)
	{
		// A pizza in the furnace is taken out of the furnace, a cooked one outside it is cleared
		// from the box, and an uncooked one is only destroyed.
		if (pizza.InFurnace)
		{
			this.furnace.RemovePizza(pizza);
		}
		else if (!pizza.InFurnace && pizza.IsCooked)
		{
			this.ClearBox(pizza);
		}
		UnityEngine.Object.Destroy(pizza.gameObject);
	}

	private void onPizzaOvercooked(Pizza pizza)
	{
		// Any overcooked pizza starts the base class's NoBurnLose coroutine.
		base.StartCoroutine(base.NoBurnLose());
	}

	private void ClearBox(Pizza pizza)
	{
		this.pizzaBox.ClearBox(pizza);
	}

	private void OnTutorialFinished()
	{
		this.ResumeLevelTime();
	}

	[Header("Modules")]
	[SerializeField]
	private Holder sodaHolder;

	[SerializeField]
	private Holder doughHolder;

	[SerializeField]
	private GameObject fryerZone;

	[SerializeField]
	private Furnace furnace;

	[SerializeField]
	private PizzaBox pizzaBox;

	[Header("Pizza")]
	[SerializeField]
	private Holder pizzaHolder;

	[SerializeField]
	private GameObject[] pizzaPlates;

	[SerializeField]
	private Pizza pizzaPrefab;

	private float kneadTime;

	private float cookTime;

	private float overcookTime;

	private int maxPizzaBox;

	private int maxBox;

	private int maxDough;

	protected PizzaLevelSO _currentLevel;

	private PizzaUpgradesSO pizzaUpgrades;

	private List<PizzaIngredients> levelPizzasBag = new List<PizzaIngredients>();

	/// <summary>
	/// It starts with an empty delegate so OnPizzaSell can be raised without a null check.
	/// </summary>
	public static event Action OnPizzaSell = delegate
	{
	};
}
