/*
 * Shows the home screen with the current party. It enables the hero camera, spawns a 3D model for
 * each party hero plus a scenery prefab, and binds the three UI hero holders to the first three
 * party slots. The models and scenery are tracked, so both entry and exit destroy what an earlier
 * entry created. GetRequiredAssetBundles lists the party's bundles and the scenery so the manager
 * can load them before entry.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class HomeGameState : GameState {
    private const string SCENERY_PREFAB_NAME = "Prefabs/Battle/Scenery/ForestTestScene";

    /// <summary>
    /// UI holders for the top, middle and bottom slots, fixed in the constructor; HeroGOs holds the
    /// spawned 3D models.
    /// </summary>
    private List<GameObject> HeroObjects = new List<GameObject>();
    
    private GameObject SceneryGO;
    private List<GameObject> HeroGOs = new List<GameObject>();

    public HomeGameState(GameStateManager manager) : base(manager) {
        HeroObjects.Add(UIManager.Instance.Find("HomeTopHeroHolder"));
		HeroObjects.Add(UIManager.Instance.Find("HomeMidHeroHolder"));
		HeroObjects.Add(UIManager.Instance.Find("HomeBotHeroHolder"));
	}

    public override GameStateEnum GetName() {
        return GameStateEnum.HOME;
    }

	public override bool EntryAction() {
        SoundManager.Instance.SetBackgroundMusic(SoundManager.Instance.Menu_Music);
        SoundManager.Instance.PauseBackground(false);

        UIManager.Instance.Find("HeroCamera").GetComponent<Camera>().enabled = true;
		UIManager.Instance.EnableObject("MainMenuHome", false);
		UIManager.Instance.ToggleCanvasGroup("HomeScreen", true);

        var party = GameLogic.Instance.Player.GetCurrentParty ();

        // Destroyed first so that a repeated entry does not leave earlier models behind.
        DestroyHeroGOs();
        SpawnHeroGOs(party);

        // The party is indexed by holder position, so it must have at least as many entries as
        // there are holders (three).
        for (var i = 0; i < HeroObjects.Count; i++)
        {
            var objGo = HeroObjects[i];
            var heroObjectScript = objGo.GetComponent<HeroObjectScript>();
            heroObjectScript.InitObject (objGo, party [i], this);
        }

        return true;
	}

    public override bool ExitAction()
    {
        UIManager.Instance.EnableObject("MainMenuHome", true);
        UIManager.Instance.ToggleCanvasGroup("HomeScreen", false);
		UIManager.Instance.Find("HeroCamera").GetComponent<Camera>().enabled = false;
        DestroyHeroGOs();
        return true;
    }

    public override void HeroClick(Hero hero, GameObject gameObject)
    {
        // A null or EMPTY slot opens nothing.
        if (hero != null && hero.GetUnlockStatus() != UnlockStatus.EMPTY)
        {
            HeroDialogs.ShowHeroInfo(hero);
        }
    }

    private void DestroyHeroGOs()
    {
        for (var i = 0; i < HeroGOs.Count; i++)
        {
            var heroGO = HeroGOs[i];
            // Unity objects that were destroyed elsewhere compare equal to null and are skipped.
            if (heroGO != null)
            {
                GameObject.Destroy(heroGO);
            }
        }
        HeroGOs.Clear();
        if (SceneryGO)
        {
            GameObject.Destroy(SceneryGO);
            SceneryGO = null;
        }
    }

    private void SpawnHeroGOs(IEnumerable<Hero> party)
    {
        var index = 0;
        foreach (var hero in party)
        {
            var prefabName = hero.GetPrefabName();
            if (prefabName != null)
            {
                var heroGO = ResourceManager.Instance.SpawnResource(prefabName);
                if (heroGO != null)
                {
                    // Slots lie along the forward axis: index 0 at -1.5, 1 at 0 and 2 at +1.5. The
                    // index also advances for heroes with no prefab, so the other heroes keep
                    // their slots.
                    Vector3 position = (index - 1) * Vector3.forward * 1.5f;
                    heroGO.transform.position = position;
                    heroGO.transform.rotation = Quaternion.Euler(0, 90, 0);
                    UIManager.Instance.SetVisibilityRecursively(heroGO, true, 8);
                    var animator = heroGO.GetComponentInChildren<Animator>();
                    animator.applyRootMotion = false;
                    // With root motion off, the animation does not move the model away from its
                    // set position.
                    animator.runtimeAnimatorController = ResourceManager.Instance.LoadResource<RuntimeAnimatorController>("FSM/BaseHero");
                    heroGO.AddComponent<IdleHeroScript>();
                    HeroGOs.Add(heroGO);
                }
                else
                {
                    var errorMessage = "Could not spawn the visualisation of hero " + hero.GetName();
                    // Throwing leaves any models spawned so far in HeroGOs, and the scenery is not
                    // spawned.
                    throw new System.Exception(errorMessage);
                }
            }
            index++;
        }
        
        // If the scenery fails to spawn, it is simply skipped.
        SceneryGO = ResourceManager.Instance.SpawnResource(SCENERY_PREFAB_NAME);
        if (SceneryGO)
        {
            UIManager.Instance.SetVisibilityRecursively(SceneryGO, true, 8);
        }

    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles result)
    {
        var party = Player.Instance.GetCurrentParty ();
        for (var i = 0; i < party.Count; i++)
        {
            result.AddRequiredAssetBundles(party[i]);
        }
        // The scenery prefab is added as its own asset, alongside the party's bundles and the
        // sound bundles.
        result.AddAsset(SCENERY_PREFAB_NAME);
        GameLogic.Instance.LoadSoundAssetBundles(result);
    }
}
