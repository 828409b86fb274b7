/*
 * Runs the heroes screen. On entry it rebuilds a list of hero items sorted by name, skipping
 * HIDDEN heroes, and each item reports clicks back here to open hero info. New-hero flags are
 * cleared one hero at a time when clicked and for all heroes on exit, and each time the menu's new
 * counts are refreshed.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

public class HeroesGameState : GameState {
	/// <summary>
	/// Spawned items are tracked here so that the next rebuild can destroy them.
	/// </summary>
	private List<GameObject> HeroesListItems = new List<GameObject>();
	private GameObject HeroesList;
	private ScrollRect HeroesScrollRect;
	public Hero SelectedHero;

    public HeroesGameState(GameStateManager manager) : base(manager) {
		HeroesList = UIManager.Instance.Find("HeroesList");
		HeroesScrollRect = GameObject.Find("HeroSelectionHolder/HeroesHolder").GetComponent<ScrollRect>();
	}

    public override GameStateEnum GetName() {
		return GameStateEnum.HEROES;
	}

	public override bool EntryAction() {
        SoundManager.Instance.SetBackgroundMusic(SoundManager.Instance.Menu_Music);
        SoundManager.Instance.PauseBackground(false);
        SelectedHero = null;
		DeselectAllItems();
		RefreshHeroesList();
		UIManager.Instance.EnableObject("MainMenuHeroes", false);
		UIManager.Instance.ToggleCanvasGroup("HeroesScreen", true);
		return true;
	}

	public override bool LoopAction() {
		return true;
	}

	public override bool ExitAction() {
		UIManager.Instance.EnableObject("MainMenuHeroes", true);
		UIManager.Instance.ToggleCanvasGroup("HeroesScreen", false);

		MarkAllHeroesAsNotNew();

		return true;
	}

	/// <summary>
	/// Old items are destroyed before new ones are spawned, so calling this again does not
	/// duplicate entries.
	/// </summary>
	public void RefreshHeroesList() {
		var heroes = GameLogic.Instance.Player.GetHeroes();
		heroes = heroes.OrderBy(a => a.GetName()).ToList();

		var currentParty = GameLogic.Instance.Player.GetCurrentParty();
        
        HeroesListItems.ForEach(go => GameObject.Destroy(go));
        HeroesListItems.Clear();
        
		foreach (var hero in heroes) {
            if (hero.GetUnlockStatus() != UnlockStatus.HIDDEN) {
                var heroListItem = ResourceManager.Instance.SpawnResource("Prefabs/UI/MainMenu/HeroesScreen/HeroesListItem");
			heroListItem.transform.SetParent(HeroesList.transform);
            // SetParent without a false argument keeps the world transform, so scale and position
            // are reset after parenting.
            heroListItem.transform.localScale = GameLogic.AutoLocalScale;
            heroListItem.transform.localPosition = Vector3.zero;
            var heroObjectScript = heroListItem.GetComponent<HeroObjectScript>();
		    heroObjectScript.InitObject(heroListItem, hero, this);
                HeroesListItems.Add(heroListItem);
            }
		}
		// The scroll position goes to (0, 0), the bottom-left end, after each rebuild.
		HeroesScrollRect.normalizedPosition = new Vector2(0, 0);
	}

	public void DeselectAllItems() {
		foreach (var item in HeroesListItems) {
			// A multiplier of 1.0 restores each item's normal button colour.
			UIManager.Instance.SetButtonColorMultiplier(item, 1.0f);
		}
	}

	/// <summary>
	/// Saves, clears the selection and rebuilds the list.
	/// </summary>
	public void RefreshState() {
		GameLogic.Instance.ScheduleSaveGame();
		SelectedHero = null;
		RefreshHeroesList();
	}

	public void MarkAllHeroesAsNotNew() {
		foreach (var hero in Player.Instance.GetHeroes()) {
			hero.IsNew = false;
		}

		MainMenuLogic.Instance.UpdateDisplayedNewCounts();
	}

	public override void HeroClick(Hero hero, GameObject gameObject) {
		if (hero.IsNew) {
			hero.IsNew = false;
			// The icon is hidden in place instead of rebuilding the whole list.
			var newIconObj = gameObject.transform.Find("NewIcon");
			if (newIconObj) {
				UIManager.Instance.EnableObject(newIconObj.gameObject, false);
			}
			MainMenuLogic.Instance.UpdateDisplayedNewCounts();
		}
        HeroDialogs.ShowHeroInfo(hero);
	}

	public override void HeroLongPressed(Hero hero, GameObject gameObject) {
		HeroDialogs.ShowHeroInfo(hero);
	}

    public override void GetRequiredAssetBundles(RequiredAssetBundles result)
    {
        // Bundles are required for every hero, including HIDDEN heroes that get no list item.
        var heroes = Player.Instance.GetHeroes();
        foreach (var hero in heroes) {
            result.AddRequiredAssetBundles(hero);
        }
    }
}
