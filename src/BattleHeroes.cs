/*
 * Hero-side support for the battle: party assembly and placement, the resource bar and its UI, the
 * ability buttons and their cost icons, the camera and hero selection. A resource change only sets
 * ResourceBarUpdateIsScheduled, and Update performs the redraw once per frame. Clicking an ability
 * button calls the ability's Choose. If that succeeds, the active hero's turn ends and Tick
 * resumes the world. Most methods read shared battle fields such as ActiveHero, AbilityButtons and
 * ResourceBar.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/**
 * All methods that manage heroes in the battlefield.
 */
public partial class Battle
{
        /// <summary>
        /// UpdateCamera orbits around a point derived from this position and rotation.
        /// </summary>
        public static Vector3 DefaultCameraPosition = new Vector3(4.87f, 4.5f, 5.74f);
        public static Quaternion DefaultCameraRotation = Quaternion.Euler(28.6501f, 240.4f, 0f);
        /// <summary>
        /// Three slots, indexed by party order in AssembleParty.
        /// </summary>
        public static Vector3[] HeroPositions = new Vector3[]
        {
            new Vector3(1.88f, 0, -4.3f),
            new Vector3(1.88f, 0, -0.57f),
            new Vector3(1.88f, 0, 1.9f)
        };

        /// <summary>
        /// The order in which SetAbilityCosts lays out cost icons: all red units first, then
        /// yellow, and so on.
        /// </summary>
        private static AbilityResource[] types = new AbilityResource[]
        {
            AbilityResource.RED,
            AbilityResource.YELLOW,
            AbilityResource.GREEN,
            AbilityResource.BLUE,
            AbilityResource.PURPLE,
            AbilityResource.COLOURLESS
        };

        /// <summary>
        /// SetActiveHero draws a confused hero's cost units from this distribution.
        /// </summary>
        public static IAbilityResourceDistribution DefaultDropDistribution = new AbilityResourceDistribution(1, 1, 1, 1, 0, 0, 0);

        /// <summary>
        /// SetActiveHero rebuilds this on each turn, with one entry per UI ability button.
        /// </summary>
        public List<AbilityButton> AbilityButtons = new List<AbilityButton>();
        /// <summary>
        /// Only schedules a redraw, so several changes within a frame cost a single redraw.
        /// </summary>
        public void OnResourcesChanged(object sender, EventArgs args)
        {
            ScheduleResourceBarUpdate();
        }

        private void ScheduleResourceBarUpdate()
        {
            ResourceBarUpdateIsScheduled = true;
        }

        /// <summary>
        /// Redraws each slot from the bar plus the pending resources. NONE hides a slot, while
        /// purple and colourless entries keep their earlier sprite and visibility.
        /// ForceUpdateCanvases applies the layout this frame, and clearing the flag ends the
        /// schedule.
        /// </summary>
        private void UpdateResourceBar()
        {
            AbilityResource[] resourceBar = GetResourceArray(true, PendingResources);
            for (int i = 0; i < resourceBar.Length; i++)
            {
                GameObject g = UIManager.Instance.Find("ResourcesHolder/Resource" + i + "/ResourceImage");
                Image resourceImage = g.GetComponent<Image>();

                switch (resourceBar[i])
                {
                    case AbilityResource.NONE:
                        resourceImage.gameObject.SetActive(false);
                        break;
                    case AbilityResource.RED:
                        AddResourceUI("Textures/UI/Battle/resourcebar", "resourcebar_6", resourceImage);
                        break;
                    case AbilityResource.YELLOW:
                        AddResourceUI("Textures/UI/Battle/resourcebar", "resourcebar_7", resourceImage);
                        break;
                    case AbilityResource.GREEN:
                        AddResourceUI("Textures/UI/Battle/resourcebar", "resourcebar_8", resourceImage);
                        break;
                    case AbilityResource.BLUE:
                        AddResourceUI("Textures/UI/Battle/resourcebar", "resourcebar_9", resourceImage);
                        break;
                }
            }
            Canvas.ForceUpdateCanvases();
            ResourceBarUpdateIsScheduled = false;
        }

        public bool HasResources(AbilityResources resources)
        {
            return ResourceBar.HasResources(resources);
        }

        public bool HasResourcesForHero(AbilityResources resources)
        {
            return ResourceBarForHero.HasResources(resources);
        }
        public AbilityResources GetResources()
        {
            return ResourceBar.GetResources();
        }

        public AbilityResource[] GetResourceArray(bool includeEmpty = false, AbilityResources pendingResources = null)
        {
            return ResourceBar.GetResourceBar(includeEmpty, pendingResources);
        }

        /// <summary>
        /// Pending resources appear on the bar alongside the current ones, through the scheduled
        /// redraw.
        /// </summary>
        public void AddPendingResource(AbilityResource type, int amount)
        {
            PendingResources.AddResource(type, amount);
            ScheduleResourceBarUpdate();
        }

        public AbilityResources UseResources(AbilityResources cost)
        {
            return ResourceBar.TryTakeResources(cost);
        }

        public int GetResourceCount()
        {
            return ResourceBar.GetCount();
        }

        /// <summary>
        /// Every change is sent to analytics before the bar is updated.
        /// </summary>
        public bool AddResource(AbilityResource type, int amount)
        {
            Analytics.Instance.GenericSendEvent(
                category: "Battle",
                action: "ResourceChange",
                label: type.ToString(),
                value: amount);
            return ResourceBar.AddResource(type, amount);
        }

        private void AddResourceUI(string sheetName, string spriteName, Image resourceImage)
        {
            resourceImage.sprite = ResourceManager.Instance.LoadSprite(sheetName, spriteName);
            resourceImage.gameObject.SetActive(true);
        }

        /// <summary>
        /// Fills a cost holder's numbered slots, one per unit of cost, going through colours in the
        /// order of types. For unit i of a colour, the Active variant is shown when
        /// availableResources holds more than i of that colour; otherwise the dim variant is shown.
        /// Colourless units use up a slot index but stay hidden, and purple gets no slots. Slots
        /// after the last used index, up to 7, are hidden. E.g. a cost of 2 red and 1 blue with 1
        /// red available gives: Cost0Active red, Cost1 dim red, Cost2 dim blue, Cost3 to Cost7
        /// hidden.
        /// </summary>
        public static void SetAbilityCosts(GameObject costHolder, AbilityResources cost, AbilityResources availableResources)
        {
            int costIndex = 0;
            if (cost != null)
            {
                for (int typeIndex = 0; typeIndex < types.Length; typeIndex++)
                {
                    AbilityResource type = types[typeIndex];
                    int amount = cost.GetResource(type);
                    if (amount <= 0)
                    {
                        continue;
                    }

                    string activeSpriteName = null;
                    string inactiveSpriteName = null;
                    switch (type)
                    {
                        case AbilityResource.NONE:
                        case AbilityResource.COLOURLESS:
                            break;
                        case AbilityResource.RED:
                            activeSpriteName = "BattleGUI_atlas_9";
                            inactiveSpriteName = "BattleGUI_atlas_11";
                            break;
                        case AbilityResource.YELLOW:
                            activeSpriteName = "BattleGUI_atlas_6";
                            inactiveSpriteName = "BattleGUI_atlas_7";
                            break;
                        case AbilityResource.GREEN:
                            activeSpriteName = "BattleGUI_atlas_4";
                            inactiveSpriteName = "BattleGUI_atlas_5";
                            break;
                        case AbilityResource.BLUE:
                            activeSpriteName = "BattleGUI_atlas_0";
                            inactiveSpriteName = "BattleGUI_atlas_3";
                            break;
                        default:
                            // Other resources have no cost slots
                            continue;
                    }

                    for (int i = 0; i < amount; i++)
                    {
                        GameObject costElement = costHolder.transform.Find("Cost" + costIndex).gameObject;
                        GameObject activeCostElement = costHolder.transform.Find("Cost" + costIndex + "Active").gameObject;
                        // Colourless units land here: the slot is used up but both variants are
                        // hidden.
                        if (activeSpriteName == null)
                        {
                            UIManager.Instance.ToggleCanvasGroup(costElement, false);
                            UIManager.Instance.ToggleCanvasGroup(activeCostElement, false);
                        }
                        else if (availableResources.GetResource(type) > i)
                        {
                            AddCostResourceUI(activeSpriteName, activeCostElement);
                            UIManager.Instance.ToggleCanvasGroup(costElement, false);
                            UIManager.Instance.ToggleCanvasGroup(activeCostElement, true);
                        }
                        else
                        {
                            AddCostResourceUI(inactiveSpriteName, costElement);
                            UIManager.Instance.ToggleCanvasGroup(costElement, true);
                            UIManager.Instance.ToggleCanvasGroup(activeCostElement, false);
                        }
                        costIndex++;
                    }
                }
            }
            // Hide the unused cost slots
            for (int i = costIndex; i < 8; i++)
            {
                costHolder.transform.Find("Cost" + i).gameObject.SetActive(false);
                costHolder.transform.Find("Cost" + i + "Active").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Skips silently when the element or its Image is missing.
        /// </summary>
        private static void AddCostResourceUI(string spriteName, GameObject costElement)
        {
            if (costElement)
            {
                Image image = costElement.GetComponent<Image>();
                if (image)
                {
                    image.sprite = ResourceManager.Instance.LoadSprite("Textures/UI/Battle/BattleGUI_atlas", spriteName);
                    costElement.SetActive(true);
                }
            }
        }

        public static List<BattleHero> AssembleCurrentParty(bool isSimulating)
        {
            List<Hero> party = GameLogic.Instance.Player.GetCurrentParty();
            return AssembleParty(party, isSimulating);
        }
        /// <summary>
        /// Turns each party hero into a battle hero at the slot for its index, keeping party order
        /// so that Heroes[i] matches party member i.
        /// </summary>
        public static List<BattleHero> AssembleParty(List<Hero> party, bool isSimulating)
        {
            List<BattleHero> heroes = new List<BattleHero>();

            int i = 0;
            foreach (Hero hero in party)
            {
                BattleHero battleHero = BattleHero.FromHero(hero, GetHeroPositionForIndex(i), isSimulating);
                heroes.Add(battleHero);

                i++;
            }
            return heroes;
        }

        public static Vector3 GetHeroPositionForIndex(int heroIndex)
        {
            return HeroPositions[heroIndex];
        }

        /// <summary>
        /// Out-of-range indexes are ignored. Clicking the selected index again deselects it instead
        /// of using the ability.
        /// </summary>
        public void OnAbilityButtonClick(int buttonIndex)
        {
            if (buttonIndex < 0 || buttonIndex >= AbilityButtons.Count)
            {
                return;
            }

            if (SelectedAbilityIndex == buttonIndex)
            {
                SetSelectedAbilityIndex(-1);
                return;
            }

            OnAbilityButtonClick(AbilityButtons[buttonIndex]);
        }

        /// <summary>
        /// The ability can be used only while a hero is active, and only if the button belongs to
        /// that hero or to a living hero not already using an ability. Choose decides whether the
        /// action was taken. If it was, the tutorial advances, the active hero's turn ends and
        /// TotalTurnsTaken grows. Returns whether the ability was chosen.
        /// </summary>
        private bool OnAbilityButtonClick(AbilityButton abilityButton)
        {
            if (ActiveHero != null)
            {
                if (abilityButton.Hero == ActiveHero || (!abilityButton.Hero.IsDead && !abilityButton.Hero.IsUsingAbility))
                {
                    bool hasChosen = abilityButton.Ability.Choose(abilityButton.Hero, this);
                    if (hasChosen)
                    {
                        if (IsInTutorialStep(1) || IsInTutorialStep(3))
                        {
                            SetTutorialStep(2);
                        }
                        if (IsInTutorialStep(5))
                        {
                            SetTutorialStep(6);
                        }

                        ActiveHero.ActionIsPending = false;
                        ActiveHero.SetActionPoints(0);
                        // Clearing the active hero lets Tick resume the world on its next step.
                        SetActiveHero(null);
                        TotalTurnsTaken++;
                        if (!IsSimulating)
                        {
                            Analytics.Instance.GenericSendEvent(
                           category: "Battle",
                           action: "AbilityUsed",
                           label: abilityButton.Ability.GetNameKey());
                        }
                    }
                    return hasChosen;
                }
            }
            return false;
        }

        /// <summary>
        /// Forwards an animation event name to the playing ability, wrapped in an AnimationEvent
        /// with the name as its stringParameter. Ignored when no action is active.
        /// </summary>
        public void AnimationEventTrigger(string eventTrigger)
        {
            if (ActiveAction != null && ActiveAction.IsActive)
            {
                ActiveAction.Ability.HandleAnimationEvent(GenerateAnimationEvent(eventTrigger));
            }
        }

        private AnimationEvent GenerateAnimationEvent(string stringParameter = null)
        {
            AnimationEvent animationEvent = new AnimationEvent();
            animationEvent.stringParameter = stringParameter;

            return animationEvent;
        }

        /// <summary>
        /// Orbits the camera around a point 10 units ahead of the default position along the
        /// default view. CameraRotationY turns the camera about the vertical axis, negated, and
        /// CameraZoom scales its distance from that point. Zoom 1 with rotation 0 gives back the
        /// default position; zoom 0.5 moves halfway in. Heroes and creatures are then told that the
        /// camera changed.
        /// </summary>
        public void UpdateCamera()
        {
            float cameraRelativeZ = CameraZoom * 10f;
            Vector3 locationForward = DefaultCameraPosition + DefaultCameraRotation * Vector3.forward * 10;
            Quaternion cameraRotation = Quaternion.Euler(DefaultCameraRotation.eulerAngles + new Vector3(0f, -CameraRotationY, 0f));
            BattleLogic.Instance.BattleCamera.transform.position = locationForward + cameraRotation * Vector3.back * cameraRelativeZ;
            BattleLogic.Instance.BattleCamera.transform.rotation = cameraRotation;

            for (int i = 0; i < Heroes.Count; i++)
            {
                if (Heroes[i] != null)
                {
                    Heroes[i].OnUpdateCamera();
                }
            }
            for (int i = 0; i < Creatures.Count; i++)
            {
                if (Creatures[i] != null)
                {
                    Creatures[i].OnUpdateCamera();
                }
            }
        }

        public void UpdateButtons()
        {
            if (IsSimulating)
            {
                return;
            }
            for (int i = 0; i < AbilityButtons.Count; i++)
            {
                UpdateButton(i);
            }
        }

        /// <summary>
        /// A button is enabled only when it has an ability, and in the tutorial the fifth button
        /// (index 4) stays disabled. An enabled button shows the normal icon when the ability
        /// IsReady, and otherwise the inactive icon in grayscale.
        /// </summary>
        public void UpdateButton(int index)
        {
            if (AbilityButtons != null && index >= 0 && index < AbilityButtons.Count)
            {
                AbilityButton button = AbilityButtons[index];

                SimpleBattleAbility battleAbility = button.Ability;
                bool isActive = battleAbility != null && !(index == 4 && IsInTutorial());
                UIManager.Instance.EnableObject(BattleLogic.Instance.AbilityButtons[index], isActive);
                if (isActive)
                {
                    if (battleAbility.IsReady(this))
                    {
                        BattleLogic.Instance.AbilityImages[index].sprite = ResourceManager.Instance.LoadResource<Sprite>(battleAbility.GetIconName());
                        UIManager.Instance.MakeGrayscale(BattleLogic.Instance.AbilityImages[index].gameObject, false);
                    }
                    else
                    {
                        BattleLogic.Instance.AbilityImages[index].sprite = ResourceManager.Instance.LoadResource<Sprite>(battleAbility.GetInactiveIconName());
                        UIManager.Instance.MakeGrayscale(BattleLogic.Instance.AbilityImages[index].gameObject, true);
                    }
                    BattleLogic.Instance.AbilityImages[index].gameObject.SetActive(true);
                }
            }
        }

        private void SetSelectedAbilityIndex(int newIndex)
        {
            SelectedAbilityIndex = newIndex;
        }

        /// <summary>
        /// Creates the selection marker if needed, or moves it, under the chosen hero; analytics
        /// fire only when a new marker is created. Passing null destroys the marker.
        /// </summary>
        private void SetSelectedHero(BattleHero hero)
        {
            if (hero == SelectedHero)
            {
                return;
            }
            if (hero != null)
            {
                if (!HeroSelectGo)
                {
                    Analytics.Instance.GenericSendEvent(
                        category: "Battle",
                        action: "SetHeroTarget",
                        label: hero.Name);
                    HeroSelectGo = ResourceManager.Instance.SpawnResource("Prefabs/Battle/UI/Select");
                }
                HeroSelectGo.transform.position = hero.Position;
            }
            if (hero == null && HeroSelectGo)
            {
                GameObject.Destroy(HeroSelectGo);
            }
            SelectedHero = hero;
        }
}
