/*
 * Runs a live or simulated battle. Update turns real frame time into fixed 10 ms Ticks, while
 * Simulate runs the same Tick in a tight loop and lets a strategy take the hero turns. Each Tick
 * advances the wave, heroes, creatures and battle objects, then drains the action queue. That
 * queue mixes creature thinks, which may hand control to a hero through SetActiveHero, and ability
 * actions. While a hero is active, Tick leaves the world and both clocks frozen until an ability
 * is chosen. Once the wave reports an outcome, Update waits for showOutcomeTime and any pending
 * conversation, then opens the won or lost dialog and reports arena results, and DidProcessOutcome
 * keeps this to a single run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/**
 * Battle implementation.
 * This is the file where most of the gameplay happens: it runs, simulates
 * and stops the Battle, processes the action queue and the hero turns,
 * and handles the outcome and the loot.
 */
public partial class Battle
{
        /// <summary>
        /// Runs the battle without presentation until the wave reports an outcome or time runs out.
        /// Two limits apply. Bar time may not pass maxTime, and total time may not pass twice
        /// maxTime, so long animations or dialogue still end the loop. E.g. with maxTime 60000 the
        /// loop stops once BarMilliseconds passes 60000 or Milliseconds passes 120000. The returned
        /// outcome stays PENDING when time ran out.
        /// </summary>
        public SimulationBattleOutcome Simulate(int maxTime)
        {
            BattleOutcome outcome = BattleOutcome.PENDING;
            while (BarMilliseconds <= maxTime && Milliseconds <= maxTime * 2)
            {
                Tick(MILLISECONDS_PER_TICK);

                // Tick advances neither clock while a hero is active, so the strategy has to
                // resolve the turn here for the loop to make progress.
                if (ActiveHero != null)
                {
                    Strategy.OnTurn(this, ActiveHero, AbilityButtons);
                }

                outcome = Wave.GetOutcome(this);
                if (outcome != BattleOutcome.PENDING)
                {
                    break;
                }
            }
            // Here only the battle objects' end hook runs; none of the UI steps that Update runs
            // on victory happen in a simulation.
            if (outcome == BattleOutcome.VICTORY)
            {
                foreach (BattleObject battleObject in BattleObjects)
                {
                    battleObject.OnVictoryEnd(this);
                }
            }
            // The reported duration is bar time, not total time.
            return new SimulationBattleOutcome(outcome, BarMilliseconds);
        }

        /// <summary>
        /// Per-frame driver for a live battle. The order matters: fixed-step simulation first, then
        /// visuals, outcome detection, tutorial, selection and range indicators, then the delayed
        /// outcome handling, and last any scheduled resource bar redraw.
        /// </summary>
        public void Update()
        {
            // Five real seconds after LastCameraEvent, the camera eases back. Rotation returns to
            // 0 at 35 degrees per second and zoom returns to 1 at 0.1 per second. Unscaled time
            // keeps this moving even when the time scale is changed.
            if (CameraRotationY != 0f && Time.realtimeSinceStartup > LastCameraEvent + 5f)
            {
                CameraRotationY = Mathf.MoveTowardsAngle(CameraRotationY, 0f, Time.unscaledDeltaTime * 35f);
                CameraZoom = Mathf.MoveTowards(CameraZoom, 1f, Time.unscaledDeltaTime * 0.1f);
                UpdateCamera();
            }
            if (IsRunning)
            {
                // Scaled frame time is collected and spent in 10 ms steps, and the remainder
                // carries over to the next frame. E.g. a 33 ms frame plus 4 ms left over makes 37
                // ms: three Ticks, with 7 ms carried. With a time scale of 0 nothing accumulates,
                // so the simulation halts.
                this.MillisecondAccumulator += Mathf.RoundToInt(Time.deltaTime * 1000f);
                while (this.MillisecondAccumulator >= MILLISECONDS_PER_TICK)
                {
                    Tick(MILLISECONDS_PER_TICK);
                    this.MillisecondAccumulator -= MILLISECONDS_PER_TICK;

                    if (Strategy != null)
                    {
                        // The strategy is ticked after each simulation step, not once per frame.
                        Strategy.Tick(this);
                    }
                }
                // Visuals use unscaled seconds, so they run independently of the fixed simulation
                // step.
                VisualTick(Time.unscaledDeltaTime);

                // The outcome is detected only once; after it leaves PENDING, later frames no
                // longer query the wave.
                if (outcome == BattleOutcome.PENDING)
                {
                    outcome = Wave.GetOutcome(this);

                    switch (outcome)
                    {
                        case BattleOutcome.DEFEAT:
                            // A defeat waits 3000 ms of battle time before the lost dialog opens.
                            // A victory sets the same delay inside OnVictoryStart.
                            showOutcomeTime = Milliseconds + 3000;
                            break;
                        case BattleOutcome.VICTORY:
                            OnVictoryStart();
                            break;
                        default:
                            break;
                    }
                }
            }
            if (IsInTutorial())
            {
                DoTutorialStep();
            }

            // Drops the selection marker once the selected hero dies.
            if (SelectedHero != null && SelectedHero.IsDead)
            {
                SetSelectedHero(null);
            }
            UpdateRangeGOs();

            // Outcome handling waits for every pending conversation to finish, including the
            // closing one OnVictoryStart may start, and for battle time to reach showOutcomeTime.
            // Until then, each frame of a victory runs OnVictoryTick instead.
            if (outcome != BattleOutcome.PENDING && !DidProcessOutcome && !ConversationManager.Instance.HasPendingConversationElements())
            {
                if (Milliseconds >= showOutcomeTime)
                {
                    EnergyManager.Instance.QueryEnergy();
                    TokenManager.Instance.QueryTokens();

                    switch (outcome)
                    {
                        case BattleOutcome.DEFEAT:
                            // Simulated battles send no analytics for a defeat.
                            if (!IsSimulating)
                            {
                                Analytics.Instance.GenericSendEvent(
                                    "Battle",
                                    "GameOver",
                                    Mission.GetAnalyticsName(MissionManager.Instance.CurrentDifficulty),
                                    -1,
                                    true);
                            }
                            // Arena defeats report to the server first. The lost dialog, the arena
                            // points and the pause are applied only in the reply callback.
                            if (Mission.IsArenaMission())
                            {
                                ServerCommunication.Instance.FinishArenaBattle(
                                    ArenaGameState.Instance.GetArenaId(),
                                    false,
                                    TotalTurnsTaken,
                                    GetHeroDamagePercentage(),
                                    (WWW www, int handle) =>
                                    {
                                        BattleLogic.Instance.OpenBattleLostDialog();
                                        BattleLogic.Instance.DisplayGainedArenaPoints(www);
                                        SetPaused(true);
                                    });
                            }
                            else
                            {
                                BattleLogic.Instance.OpenBattleLostDialog();
                                SetPaused(true);
                            }
                            break;
                        case BattleOutcome.VICTORY:
                            OnVictoryEnd();
                            break;
                        default:
                            break;
                    }

                    // This flag is set right away, before any arena callback arrives, so this
                    // block never runs twice for one outcome. Revive clears it.
                    DidProcessOutcome = true;
                }
                else
                {
                    switch (outcome)
                    {
                        case BattleOutcome.VICTORY:
                            OnVictoryTick();
                            break;
                        default:
                            break;
                    }
                }
            }
            // Redraws are coalesced: any number of resource changes within a frame lead to one
            // redraw here.
            if (ResourceBarUpdateIsScheduled)
            {
                UpdateResourceBar();
            }
        }

        /// <summary>
        /// Adds gold and gems picked up during the battle, so that OnVictoryTick can count them up
        /// on top of the player's stored amounts. Other loot types and other resource types are
        /// ignored here.
        /// </summary>
        public void AddCollectedLootItem(LootItem lootItem)
        {
            if (lootItem is ResourcesLootItem)
            {
                ResourcesLootItem resourcesLootItem = lootItem as ResourcesLootItem;
                switch (resourcesLootItem.GetResourceType())
                {
                    case ResourceType.GOLD:
                        this.goldCollectedInBattle += resourcesLootItem.GetAmount();
                        break;
                    case ResourceType.GEMS:
                        this.gemsCollectedInBattle += resourcesLootItem.GetAmount();
                        break;
                }
            }
        }

        /// <summary>
        /// Runs on the frame the wave reports victory. It shows the main menu canvases, starts the
        /// mission's closing conversation on a first clear, and notifies the battle objects. It
        /// also sets the 3000 ms delay before OnVictoryEnd and marks the dead heroes on the
        /// persistent party.
        /// </summary>
        private void OnVictoryStart()
        {
            UIManager.Instance.ToggleCanvasGroup("MainMenu", true);
            UIManager.Instance.ToggleCanvasGroup("MainMenuTop", true);
            if (FirstTime)
            {
                ConversationManager.Instance.StartConversation(MissionDifficulty.ConversationAtEnd);
            }

            foreach (BattleObject battleObject in BattleObjects)
            {
                battleObject.OnVictoryStart(this);
            }

            showOutcomeTime = Milliseconds + 3000;

            // Mark the party heroes that died in battle
            for (int i = 0; i < Heroes.Count; i++)
            {
                // Heroes[i] corresponds to party slot i, because AssembleParty builds Heroes in
                // party order; a null entry skips its slot.
                BattleHero heroInBattle = Heroes[i];
                if (heroInBattle != null && heroInBattle.IsDead)
                {
                    Hero hero = Player.Instance.GetCurrentParty()[i];
                    hero.SetDead(true);
                }
            }
        }

        /// <summary>
        /// Each frame, moves the displayed totals 6% of the remaining gap toward the stored amount
        /// plus the amount collected. The counters therefore ease in and slow down near the target.
        /// E.g. displayed 100 with a target of 200 gives 106, then about 111.6, and so on. No delta
        /// time is used, so the speed follows the frame rate.
        /// </summary>
        private void OnVictoryTick()
        {
            // Increment resource bars
            if (GameLogic.Instance.Player != null)
            {
                int goldAmount = Player.Instance.GetResource(ResourceType.GOLD) + goldCollectedInBattle;
                this.displayedGold = Mathf.Lerp(this.displayedGold, goldAmount, 0.06f);
                UIManager.Instance.SetCanvasText("GoldHolder/Gold", Mathf.RoundToInt(this.displayedGold).ToString());

                int gemsAmount = Player.Instance.GetResource(ResourceType.GEMS) + gemsCollectedInBattle;
                this.displayedGems = Mathf.Lerp(this.displayedGems, gemsAmount, 0.06f);
                UIManager.Instance.SetCanvasText("GemsHolder/Gems", Mathf.RoundToInt(this.displayedGems).ToString());
            }
        }

        /// <summary>
        /// Hides the main menu canvases again and notifies the battle objects, then records the win
        /// and opens the won dialog with the loot. For arena battles, both of these steps wait for
        /// the server's reply.
        /// </summary>
        private void OnVictoryEnd()
        {
            UIManager.Instance.ToggleCanvasGroup("MainMenu", false);
            UIManager.Instance.ToggleCanvasGroup("MainMenuTop", false);

            foreach (BattleObject battleObject in BattleObjects)
            {
                battleObject.OnVictoryEnd(this);
            }

            if (IsArenaBattle())
            {
                ServerCommunication.Instance.FinishArenaBattle(
                    ArenaGameState.Instance.GetArenaId(),
                    true,
                    TotalTurnsTaken,
                    GetHeroDamagePercentage(),
                    (WWW www, int handle) =>
                    {
                        MissionManager.Instance.BattleWon(this);
                        BattleLogic.Instance.OpenBattleWonDialogAndGrantRewards(Loot);
                        BattleLogic.Instance.DisplayGainedArenaPoints(www);
                    });
            }
            else
            {
                MissionManager.Instance.BattleWon(this);
                BattleLogic.Instance.OpenBattleWonDialogAndGrantRewards(Loot);
            }
        }

        /// <summary>
        /// One fixed simulation step. First, an active hero's turn is cancelled if the hero died or
        /// actions can no longer be chosen. While a hero is still active, the rest of the step is
        /// skipped. Otherwise the wave, heroes, creatures and battle objects tick, queued additions
        /// and removals are applied, the action queue is processed, and the clocks advance.
        /// </summary>
        public void Tick(int milliseconds)
        {
            // The global target is recomputed on every step, even while a hero's turn freezes
            // everything else.
            UpdateGlobalAttackTarget();

            if (ActiveHero != null)
            {
                if (ActiveHero.IsDead || !CanChooseActions())
                {
                    // The turn is cancelled the same way a chosen ability ends it in
                    // OnAbilityButtonClick, except that TotalTurnsTaken is not counted.
                    ActiveHero.ActionIsPending = false;
                    ActiveHero.SetActionPoints(0);
                    SetActiveHero(null);
                }
            }
            if (ActiveHero == null)
            {
                this.Wave.Tick(this, milliseconds);

                // Marks that the creature list is being walked; additions and removals queued
                // during the walk are applied after it from CreaturesToAdd and CreaturesToRemove.
                IsInEnemyLoop = true;
                for (int i = 0; i < Heroes.Count; i++)
                {
                    if (Heroes[i] != null)
                    {
                        Heroes[i].Tick(this, milliseconds);
                    }
                }
                for (int i = 0; i < Creatures.Count; i++)
                {
                    // Creatures flagged for removal are not ticked and are taken out only after
                    // the index loop ends.
                    if (Creatures[i].ShouldRemove)
                    {
                        CreaturesToRemove.Add(Creatures[i]);
                        continue;
                    }
                    Creatures[i].Tick(this, milliseconds);
                }
                IsInEnemyLoop = false;
                // New creatures join both lists after the loop, so their first tick comes on the
                // next step.
                Creatures.AddRange(CreaturesToAdd);
                AllCreatures.AddRange(CreaturesToAdd);
                CreaturesToAdd.Clear();
                for (int i = 0; i < CreaturesToRemove.Count; i++)
                {
                    Creatures.Remove(CreaturesToRemove[i]);
                    AllCreatures.Remove(CreaturesToRemove[i]);
                }
                CreaturesToRemove.Clear();

                IsInBattleObjectLoop = true;
                for (int i = 0; i < BattleObjects.Count; i++)
                {
                    // Dead battle objects are collected here and removed after the loop, the same
                    // way as creatures.
                    if (BattleObjects[i].IsDead)
                    {
                        BattleObjectsToRemove.Add(BattleObjects[i]);
                        continue;
                    }
                    BattleObjects[i].Tick(this, milliseconds);
                }
                IsInBattleObjectLoop = false;
                BattleObjects.AddRange(BattleObjectsToAdd);
                BattleObjectsToAdd.Clear();
                for (int i = 0; i < BattleObjectsToRemove.Count; i++)
                {
                    BattleObjects.Remove(BattleObjectsToRemove[i]);
                }
                BattleObjectsToRemove.Clear();

                // The queue runs after all entities tick, so thinks and actions they queued in
                // this step can start in the same step.
                ProcessActionQ();

                Milliseconds += milliseconds;
                // Total time always advances. Bar time advances only while IsBarTimeRunning is
                // true, so it counts time with no action playing, no conversation pending and no
                // outcome yet.
                if (IsBarTimeRunning())
                {
                    BarMilliseconds += milliseconds;
                }
            }
        }

        /// <summary>
        /// Advances presentation only, by real seconds, separately from the fixed simulation step.
        /// </summary>
        private void VisualTick(float seconds)
        {
            for (int i = 0; i < Heroes.Count; i++)
            {
                if (Heroes[i] != null)
                {
                    Heroes[i].VisualTick(seconds);
                }
            }
            for (int i = 0; i < Creatures.Count; i++)
            {
                Creatures[i].VisualTick(seconds);
            }
            for (int i = 0; i < BattleObjects.Count; i++)
            {
                BattleObjects[i].VisualTick(seconds);
            }
        }

        /// <summary>
        /// Actions can be chosen only while the outcome is pending and at least one living creature
        /// counts for the wave. Creatures that do not count for the wave cannot keep turns going.
        /// </summary>
        private bool CanChooseActions()
        {
            return outcome == BattleOutcome.PENDING && GetNumberOfAliveCreaturesThatCountForWave() > 0;
        }

        /// <summary>
        /// Tears down the battle scene. It removes creatures and heroes, kills battle objects, and
        /// destroys the scenery, the selection and range markers and the wave enemy icons. A
        /// tutorial battle is moved to step 100, which has no setup, so the highlight and dialog of
        /// the current step are cleared.
        /// </summary>
        public void Stop()
        {
            foreach (Creature creature in Creatures)
            {
                creature.Remove();
            }
            foreach (BattleHero hero in Heroes)
            {
                if (hero != null)
                {
                    hero.Remove();
                }
            }
            foreach (BattleObject bo in BattleObjects)
            {
                bo.Die();
            }
            if (SceneryGo != null)
            {
                GameObject.Destroy(SceneryGo);
                SceneryGo = null;
            }
            if (HeroSelectGo != null)
            {
                GameObject.Destroy(HeroSelectGo);
                HeroSelectGo = null;
            }
            if (HeroMinRangeGo != null)
            {
                GameObject.Destroy(HeroMinRangeGo);
                HeroMinRangeGo = null;
            }
            if (HeroMaxRangeGo != null)
            {
                GameObject.Destroy(HeroMaxRangeGo);
                HeroMaxRangeGo = null;
            }
            if (GlobalAttackTargetGo != null)
            {
                GameObject.Destroy(GlobalAttackTargetGo);
                GlobalAttackTargetGo = null;

            }
            if (IsInTutorial())
            {
                SetTutorialStep(100);
            }
            foreach (GameObject wave in WaveEnemyListElements)
            {
                GameObject.Destroy(wave);
            }
            WaveEnemyListElements.Clear();
        }

        /// <summary>
        /// Revives every hero and restarts the battle. The outcome returns to PENDING and
        /// DidProcessOutcome is cleared, so a later outcome is handled again. showOutcomeTime and
        /// the wave keep their values.
        /// </summary>
        public void Revive()
        {
            foreach (BattleHero hero in Heroes)
            {
                if (hero != null)
                {
                    hero.Revive();
                }
            }
            IsRunning = true;
            outcome = BattleOutcome.PENDING;
            DidProcessOutcome = false;
        }

        public void ScheduleCreatureThink(Creature creature)
        {
            // Thinks are queued at the back, in the order they arrive.
            ActionQ.AddLast(new CreatureThink(creature));
        }
        public void ScheduleCreatureAction(Creature originator, BattleAbility ability, Creature target)
        {
            // Actions go to the front, so a chosen ability starts before any waiting thinks. Two
            // actions scheduled back to back therefore run in reverse order.
            ActionQ.AddFirst(new CreatureAction(originator, ability, target));
        }

        /// <summary>
        /// Handles a creature whose turn has come. A dead creature, or a battle where actions can
        /// no longer be chosen, just loses its action points. A hero first counts a turn. If
        /// disabled, it loses the turn. If a random roll falls below its BERSERK stat, it acts on
        /// its own through ThinkBerserk. Otherwise it becomes the active hero, which halts the
        /// queue and the world until a choice is made. Other creatures decide through Think.
        /// </summary>
        public void ProcessCreatureThink(CreatureThink creatureThink)
        {
            Creature creature = creatureThink.Creature;
            if (creature != null)
            {
                if (!creature.IsDead && CanChooseActions())
                {
                    if (creature.IsHero())
                    {
                        // The turn is counted even when DISABLED or BERSERK then takes it away.
                        creature.Turn++;
                        if (creature.GetStat(Stat.DISABLED, true) > 0)
                        {
                            creature.ActionIsPending = false;
                            creature.SetActionPoints(0);
                        }
                        else if (UnityEngine.Random.value < creature.GetStat(Stat.BERSERK, true))
                        {
                            creature.ActionIsPending = false;
                            creature.SetActionPoints(0);
                            creature.ThinkBerserk(this);
                        }
                        else
                        {
                            SetActiveHero(creature as BattleHero);
                            // TurnTimer is taken from real time, so it is unaffected by the time
                            // scale.
                            TurnTimer = Time.realtimeSinceStartup;
                        }
                    }
                    else
                    {
                        creature.Think(this);
                    }
                }
                else
                {
                    creature.ActionIsPending = false;
                    creature.SetActionPoints(0);
                }
            }
        }

        /// <summary>
        /// Starts a queued ability unless its user has died meanwhile. The action becomes
        /// ActiveAction, which blocks the queue and bar time until it reports inactive. The target
        /// is not checked here.
        /// </summary>
        public void ProcessCreatureAction(CreatureAction action)
        {
            if (!action.Originator.IsDead)
            {
                SetActiveAction(action);
                action.Originator.SpawnFlyingText(action.Ability.GetName(), 2f, 0f);
                // The context is set before Start, so the ability has its user, battle and target
                // as it begins.
                action.Ability.SetContext(action.Originator, this, action.Target);
                action.Ability.Start(action.Originator, this, action.Target);
            }
        }

        public void ProcessCreatureCounter(CreatureCounter creatureCounter)
        {
        }

        /// <summary>
        /// Takes elements off the queue one at a time until the queue is empty, an action is still
        /// playing, or a hero has become active. A finished action is cleared first so the next
        /// element can start. E.g. take the queue [think A, think B]. If A's think schedules an
        /// action, that action sits at the front and starts next. If it is still active on the next
        /// pass, the loop stops and B waits for a later Tick.
        /// </summary>
        public void ProcessActionQ()
        {
            do
            {
                if (ActiveAction != null)
                {
                    if (!ActiveAction.IsActive)
                    {
                        SetActiveAction(null);
                    }
                    else
                    {
                        // An ability that is still playing holds back every queued element.
                        break;
                    }
                }

                if (ActionQ.Count > 0)
                {
                    IActionQElement element = ActionQ.First();
                    ActionQ.RemoveFirst();
                    element.Start(this);
                }

            } while (ActionQ.Count > 0 && ActiveHero == null);
        }

        /// <summary>
        /// Makes the hero the one choosing, or clears the choice when given null, and rebuilds
        /// AbilityButtons with one entry per UI button. For a hero, rolls on its stats to restrict
        /// colours on the hero-facing bar and to override each ability's cost. Unless simulating,
        /// refreshes the button and cost UI, then advances the tutorial.
        /// </summary>
        private void SetActiveHero(BattleHero hero)
        {
            if (hero != ActiveHero)
            {
                // Switching to a different hero, or to none, clears the current selection.
                SetSelectedHero(null);
            }
            ActiveHero = hero;
            AbilityButtons.Clear();
            List<BattleAbility> abilities = hero != null ? hero.GetAbilities() : null;
            for (int i = 0; i < BattleLogic.Instance.AbilityButtons.Length; i++)
            {
                // With no hero, abilities is null, so i < abilities?.Count is false and every
                // button gets a null ability. With a hero, slots past its ability count also get
                // null.
                AbilityButtons.Add(new AbilityButton(hero, i < abilities?.Count ? abilities[i] as SimpleBattleAbility : null));
            }

            if (hero != null)
            {
                // Randomize limitations
                AbilityResources availableResources = this.ResourceBar.GetResources();
                // Each restriction stat acts as a probability. A roll below it subtracts the bar's
                // whole total from that colour, and ResourceBarForHero is built from the result.
                if (UnityEngine.Random.value < hero.GetStat(Stat.RED_RESOURCE_RESTRICTION, true))
                {
                    availableResources.AddResource(AbilityResource.RED, -availableResources.Total);
                }
                if (UnityEngine.Random.value < hero.GetStat(Stat.YELLOW_RESOURCE_RESTRICTION, true))
                {
                    availableResources.AddResource(AbilityResource.YELLOW, -availableResources.Total);
                }
                if (UnityEngine.Random.value < hero.GetStat(Stat.GREEN_RESOURCE_RESTRICTION, true))
                {
                    availableResources.AddResource(AbilityResource.GREEN, -availableResources.Total);
                }
                if (UnityEngine.Random.value < hero.GetStat(Stat.BLUE_RESOURCE_RESTRICTION, true))
                {
                    availableResources.AddResource(AbilityResource.BLUE, -availableResources.Total);
                }
                if (UnityEngine.Random.value < hero.GetStat(Stat.PURPLE_RESOURCE_RESTRICTION, true))
                {
                    availableResources.AddResource(AbilityResource.PURPLE, -availableResources.Total);
                }
                // HasResourcesForHero and the cost icons below read this bar, not ResourceBar.
                ResourceBarForHero = new AbilityResourceBar(availableResources, 5);
                // Three independent rolls are made once per turn and applied to every ability.
                // RESOURCE_FREEDOM makes every cost zero and overrides the other two.
                // RESOURCE_CONFUSION redraws each cost unit from DefaultDropDistribution, keeping
                // the count. RESOURCE_REDUCTION then removes one unit.
                bool randomizeResources = UnityEngine.Random.value < hero.GetStat(Stat.RESOURCE_CONFUSION, true);
                bool removeResources = UnityEngine.Random.value < hero.GetStat(Stat.RESOURCE_FREEDOM, true);
                bool removeRandomResource = UnityEngine.Random.value < hero.GetStat(Stat.RESOURCE_REDUCTION, true);
                for (int i = 0; i < abilities.Count; i++)
                {
                    if (abilities[i] != null)
                    {
                        SimpleBattleAbility ability = abilities[i] as SimpleBattleAbility;
                        AbilityResources normalCost = ability.GetActivationCost(false);
                        // When no roll succeeds, null is passed as the override.
                        AbilityResources overriddenActivationCost = null;
                        if (removeResources)
                        {
                            overriddenActivationCost = new AbilityResources(0, 0, 0, 0, 0, 0);
                        }
                        else
                        {
                            if (randomizeResources)
                            {
                                // E.g. a cost of 2 red and 1 blue becomes 3 units, each drawn on
                                // its own from DefaultDropDistribution.
                                int n = normalCost.Total;
                                overriddenActivationCost = new AbilityResources(0, 0, 0, 0, 0, 0);
                                for (int randomResources = 0; randomResources < n; randomResources++)
                                {
                                    overriddenActivationCost.AddResource(DefaultDropDistribution.Draw(this), 1);
                                }
                            }
                            if (removeRandomResource)
                            {
                                overriddenActivationCost = overriddenActivationCost ?? normalCost.Clone();
                                // The || chain stops at the first AddResource that returns true.
                                // One unit is therefore taken from the first colour, in the order
                                // red, yellow, green, blue, purple, colourless, for which the call
                                // succeeds.
                                bool removedRed = overriddenActivationCost.AddResource(AbilityResource.RED, -1)
                                    || overriddenActivationCost.AddResource(AbilityResource.YELLOW, -1)
                                    || overriddenActivationCost.AddResource(AbilityResource.GREEN, -1)
                                    || overriddenActivationCost.AddResource(AbilityResource.BLUE, -1)
                                    || overriddenActivationCost.AddResource(AbilityResource.PURPLE, -1)
                                    || overriddenActivationCost.AddResource(AbilityResource.COLOURLESS, -1);
                            }
                        }
                        ability.SetOverriddenActivationCost(overriddenActivationCost);
                    }
                }
            }

            // Simulated battles skip every UI update.
            if (!IsSimulating)
            {
                if (hero == null)
                {
                    UIManager.Instance.ToggleCanvasGroup("BattleInputHolder", false);
                }
                else
                {
                    // Get list of HeroAbility in buttons and update UI
                    for (int i = 0; i < AbilityButtons.Count && i < BattleLogic.Instance.AbilityButtons.Length; i++)
                    {
                        if (AbilityButtons[i].Ability != null)
                        {
                            BattleLogic.Instance.AbilityTexts[i].text = AbilityButtons[i].Ability.GetName();
                            // AutoAttack shows the resource the hero generates instead of a cost.
                            // Defend gets neither a cost nor a generation update.
                            if (AbilityButtons[i].Ability.GetNameKey() != "AutoAttack")
                            {
                                if (AbilityButtons[i].Ability.GetNameKey() != "Defend")
                                {
                                    // A cost icon is lit for each unit counted in the completed
                                    // resources of the hero's bar, and dimmed otherwise.
                                    SetAbilityCosts(BattleLogic.Instance.AbilityCosts[i],
                                        AbilityButtons[i].Ability.GetActivationCost(true),
                                        ResourceBarForHero.GetCompletedResources(AbilityButtons[i].Ability.GetActivationCost(true)));
                                }
                            }
                            else
                            {
                                SetGeneratedResourceUI(BattleLogic.Instance.AbilityButtons[i], hero.GeneratedResource);
                            }
                        }
                        else
                        {
                            BattleLogic.Instance.AbilityTexts[i].text = string.Empty;
                            // Empty slots pass zero costs, which hides all eight cost slots.
                            SetAbilityCosts(BattleLogic.Instance.AbilityCosts[i], new AbilityResources(0, 0, 0, 0, 0, 0), new AbilityResources(0, 0, 0, 0, 0, 0));
                        }
                    }
                    UpdateButtons();
                    UIManager.Instance.ToggleCanvasGroup("BattleInputHolder", true);
                }
            }
            if (hero != null)
            {
                // Tutorial flow: the first hero turn shows step 1. After the first auto attack
                // (step 2), step 5 follows if an enemy has died and the main bar can pay for
                // ChargedShot; otherwise step 3 repeats the auto-attack hint. Step 6 moves on to
                // 7.
                if (IsInTutorialStep(0)) // first turn
                {
                    SetTutorialStep(1);
                }
                else if (IsInTutorialStep(2)) // after autoattack
                {
                    ActiveAbilityTemplate chargedShot = AbilityDatabase.Instance.Get("ChargedShot");
                    if (WaveEnemiesDied >= 1 && chargedShot != null && HasResources(chargedShot.ActivationCost))
                    {
                        SetTutorialStep(5);
                    }
                    else
                    {
                        SetTutorialStep(3);
                    }
                }
                else if (IsInTutorialStep(6))
                {
                    SetTutorialStep(7);
                }
            }
        }
        private bool IsArenaBattle()
        {
            return Mission.IsArenaMission();
        }

        /// <summary>
        /// Shows the colour the auto attack generates by swapping the generation icon sprite and
        /// the arrow's animator controller, both found by path. Purple, colourless and none leave
        /// both unchanged.
        /// </summary>
        private void SetGeneratedResourceUI(GameObject button, AbilityResource generatedResource)
        {
            GameObject holder = UIManager.Instance.Find("GenerationHolder/Generates");
            Image image = holder.GetComponent<Image>();
            GameObject arrow = UIManager.Instance.Find("GenerationHolder/Arrow");
            Animator animator = arrow.GetComponent<Animator>();

            switch (generatedResource)
            {
                case AbilityResource.RED:
                    image.sprite = ResourceManager.Instance.LoadSprite("Textures/UI/Battle/BattleGUI_atlas", "BattleGUI_atlas_17");
                    animator.runtimeAnimatorController = ResourceManager.Instance.LoadResource<RuntimeAnimatorController>("Animations/UI/Battle/red");
                    break;
                case AbilityResource.YELLOW:
                    image.sprite = ResourceManager.Instance.LoadSprite("Textures/UI/Battle/BattleGUI_atlas", "BattleGUI_atlas_18");
                    animator.runtimeAnimatorController = ResourceManager.Instance.LoadResource<RuntimeAnimatorController>("Animations/UI/Battle/yellow");
                    break;
                case AbilityResource.GREEN:
                    image.sprite = ResourceManager.Instance.LoadSprite("Textures/UI/Battle/BattleGUI_atlas", "BattleGUI_atlas_16");
                    animator.runtimeAnimatorController = ResourceManager.Instance.LoadResource<RuntimeAnimatorController>("Animations/UI/Battle/green");
                    break;
                case AbilityResource.BLUE:
                    image.sprite = ResourceManager.Instance.LoadSprite("Textures/UI/Battle/BattleGUI_atlas", "BattleGUI_atlas_13");
                    animator.runtimeAnimatorController = ResourceManager.Instance.LoadResource<RuntimeAnimatorController>("Animations/UI/Battle/blue");
                    break;
            }
        }

        private void SetActiveAction(CreatureAction activeAction)
        {
            ActiveAction = activeAction;
        }

        /// <summary>
        /// Bar time runs only when no action is playing, no conversation is pending and the outcome
        /// is still pending. Simulate measures and reports the battle's length in this time.
        /// </summary>
        public bool IsBarTimeRunning()
        {
            return ActiveAction == null && !ConversationManager.Instance.HasPendingConversationElements() && outcome == BattleOutcome.PENDING;
        }

        /// <summary>
        /// Requires running bar time as well as choosable actions, so action points stop once the
        /// last wave-counting creature dies.
        /// </summary>
        public bool CanGainActionPoints()
        {
            return IsBarTimeRunning() && CanChooseActions();
        }

        /// <summary>
        /// The field spans x from -16 to 0 and z from -4 to 4, edges included.
        /// </summary>
        public static bool IsInBattleField(Vector3 point)
        {
            return point.x >= -WIDTH_OF_BATTLE_FIELD && point.x <= 0f && point.z >= -HALFDEPTH_OF_BATTLE_FIELD && point.z <= HALFDEPTH_OF_BATTLE_FIELD;
        }
        public static Vector3 GetRandomPointOnField()
        {
            // Uniform over the same rectangle, at y = 0.
            return new Vector3(UnityEngine.Random.Range(-WIDTH_OF_BATTLE_FIELD, 0f), 0f, UnityEngine.Random.Range(-1f, 1f) * HALFDEPTH_OF_BATTLE_FIELD);
        }
        /// <summary>
        /// In a simulated battle, the representation is built from the position only; no prefab is
        /// used.
        /// </summary>
        public RepresentationInterface GetRepresentation(string prefabName, Vector3 position)
        {
            if (IsSimulating)
            {
                return new SimulatedRepresentation(position);
            }
            return new AnimatedRepresentation(prefabName, position);
        }

        /// <summary>
        /// WaveEnemiesSpawned indexes the wave enemy icons in spawn order. The icon at that index
        /// is swapped when a creature spawns, and missing or destroyed icons are skipped, since a
        /// destroyed GameObject tests false. The counter advances in every case.
        /// </summary>
        public void OnCreatureSpawnedByWave()
        {
            if (this.WaveEnemyListElements.Count > this.WaveEnemiesSpawned && this.WaveEnemyListElements[this.WaveEnemiesSpawned])
            {
                UIManager.Instance.SetSprite(this.WaveEnemyListElements[this.WaveEnemiesSpawned], ResourceManager.Instance.LoadSprite("Textures/UI/atlas", "atlas_42"));
            }
            this.WaveEnemiesSpawned++;
        }

        /// <summary>
        /// Marks deaths in death order, not per creature: the n-th wave death changes the n-th
        /// icon, whichever creature died. Only wave-spawned creatures count here, but a loot drop
        /// is attempted for every death and DropLootForCreature filters again.
        /// </summary>
        public void OnCreatureDeath(Creature creature)
        {
            if (creature.SpawnedByWave)
            {
                if (this.WaveEnemyListElements.Count > this.WaveEnemiesDied && this.WaveEnemyListElements[this.WaveEnemiesDied])
                {
                    UIManager.Instance.SetSprite(this.WaveEnemyListElements[this.WaveEnemiesDied], ResourceManager.Instance.LoadSprite("Textures/UI/atlas", "atlas_28"));
                }
                this.WaveEnemiesDied++;
            }
            DropLootForCreature(creature);
        }

        public int GetNumberOfAliveCreatures()
        {
            int i = 0;
            for (int creatureIndex = 0; creatureIndex < Creatures.Count; creatureIndex++)
            {
                if (Creatures[creatureIndex] != null && !Creatures[creatureIndex].IsDead)
                {
                    i++;
                }
            }
            return i;
        }
        
        /// <summary>
        /// Counts only creatures the wave spawned; it feeds the loot odds.
        /// </summary>
        private int GetNumberOfAliveCreaturesSpawnedByWave()
        {
            int i = 0;
            for (int j = 0; j < Creatures.Count; j++)
            {
                if (Creatures[j] != null && !Creatures[j].IsDead && Creatures[j].SpawnedByWave)
                {
                    i++;
                }
            }
            return i;
        }

        /// <summary>
        /// Counts only creatures flagged CountsForWave; this decides whether turns can still be
        /// chosen.
        /// </summary>
        private int GetNumberOfAliveCreaturesThatCountForWave()
        {
            int i = 0;
            for (int j = 0; j < Creatures.Count; j++)
            {
                if (Creatures[j] != null && !Creatures[j].IsDead && Creatures[j].CountsForWave)
                {
                    i++;
                }
            }
            return i;
        }

        public AbilityResource GetRandomAbilityResource()
        {
            // Integer Range(0, 5) excludes 5, so each of the five colours has a 1-in-5 chance and
            // NONE is never returned.
            switch(UnityEngine.Random.Range(0, 5))
            {
                case 0: return AbilityResource.RED;
                case 1: return AbilityResource.YELLOW;
                case 2: return AbilityResource.GREEN;
                case 3: return AbilityResource.BLUE;
                case 4: return AbilityResource.PURPLE;
                default: return AbilityResource.NONE;
            }
        }

        /// <summary>
        /// Spreads the visual loot over wave deaths. Each remaining item drops with chance 1 /
        /// (living wave creatures + creatures still to spawn + 1). E.g. 2 alive and 1 still to
        /// spawn give 1/4 per item. With none alive and none left to spawn, the chance is 1 and
        /// everything left drops.
        /// </summary>
        private void DropLootForCreature(Creature creature)
        {
            if (!creature.SpawnedByWave)
            {
                return;
            }
            if (VisualLoot.Count == 0)
            {
                return;
            }
            if (IsSimulating)
            {
                return;
            }
            int currentAliveCreatures = GetNumberOfAliveCreaturesSpawnedByWave();
            int waveLeftCreatures = Wave.GetCreaturesLeft();

            float odds = 1f / (currentAliveCreatures + waveLeftCreatures + 1);
            // Drops are collected first and removed after the loop, because a List cannot be
            // changed while foreach enumerates it.
            VisualLootToRemove = new List<LootItem>();
            foreach (LootItem drop in VisualLoot)
            {
                if (UnityEngine.Random.value < odds)
                {
                    // Each drop lands within one unit of the creature on both x and z.
                    SpawnDrop(drop, creature.Position + new Vector3(UnityEngine.Random.Range(-1f, 1f), 0f, UnityEngine.Random.Range(-1f, 1f)));
                    VisualLootToRemove.Add(drop);
                }
            }
            foreach (LootItem drop in VisualLootToRemove)
            {
                VisualLoot.Remove(drop);
            }
        }
        
        public static float DamageSpread()
        {
            // Damage multiplier between 0.9 and 1.1, a spread of ±10%.
            return UnityEngine.Random.Range(0.9f, 1.1f);
        }
}
