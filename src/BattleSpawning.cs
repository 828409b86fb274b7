/*
 * Sets up a battle from a mission and its heroes, starts it, and creates the objects that live in
 * it: projectiles, fields, drops, enemies and status effects. Each spawner builds the logic object
 * first. Unless IsSimulating is set, it then attaches a prefab from ResourceManager and plays the
 * creation sound, and it registers the object through AddBattleObject, which queues it while the
 * object list is being iterated. Enemies come from EnemyDatabase templates, with an AI chosen by
 * name, and status effects get a visual wrapper chosen by type. Touch input turns taps into hero
 * selection or a global attack target shared by all heroes, and drags into camera rotation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/**
 * Holds the Battle's ctor and the methods that start the Battle,
 * spawn objects and enemies, add status effects and handle input.
 */
public partial class Battle
{
        /**
         * Battle ctor.
         */
        public Battle(Mission mission, DifficultyTier difficulty, List<BattleHero> heroes, bool isSimulating = false, int monsterLevelOffset = 0, TurnBasedSimulationStrategy strategy = null)
        {
            // Mission data is read for the chosen difficulty; VisualLoot is a separate list that
            // holds the same dropped items as Loot.
            this.Mission = mission;
            this.Difficulty = difficulty;
            this.MissionDifficulty = mission.GetMissionDifficulty(difficulty);
            this.Wave = mission.GetWave(difficulty);
            this.Loot = mission.GetDroppedLoot(difficulty);
            this.VisualLoot = Loot.ToList();
            // The mission's offset and the caller's extra offset add up: 2 and 1 put enemies 3
            // levels above their wave level.
            this.MonsterLevelOffset = mission.GetMonsterLevelOffset(difficulty) + monsterLevelOffset;
            this.IsSimulating = isSimulating;
            this.Strategy = strategy;
            // A given strategy is reset before this battle uses it.
            if (Strategy != null)
            {
                Strategy.Reset();
            }
            // Heroes keeps the caller's list; HeroesAsCreatures is a new list of the same heroes,
            // and AllCreatures receives them before any enemy.
            this.Heroes = heroes;
            this.HeroesAsCreatures = heroes.Cast<Creature>().ToList();
            this.AllCreatures.AddRange(this.HeroesAsCreatures);

            // The bar holds at most 10 resources. The tutorial starts it empty; other battles
            // start it from the player's resources, cut to 10 in the bar's type order.
            if (IsInTutorial())
            {
                ResourceBar = new AbilityResourceBar(AbilityResources.EMPTY, 10);
            }
            else 
            {
                ResourceBar = new AbilityResourceBar(Player.Instance.GetAbilityResources(), 10);
            }
            PendingResources = new AbilityResources(0, 0, 0, 0, 0, 0);
            // Only a displayed battle subscribes OnResourcesChanged; a simulation keeps the bar
            // without that handler.
            if (!isSimulating)
            {
                ResourceBar.Changed += new ChangedEventHandler(OnResourcesChanged);
            }
            
            // The holder is looked up by name through UIManager, in simulations as well.
            HolderTransform = UIManager.Instance.Find("BattleScene").transform;
        }

        /**
         * Called to init the Battle.
         */
        public void Start()
        {
            // Start must follow the constructor; IsRunning is set only at its end, after heroes,
            // counters and the wave list are ready.
            SetTutorialStep(0);
            if (!IsSimulating)
            {
                // Load the map, or rather, the scene
                GameLogic.Instance.LoadScene(Mission.GetScenerySceneName());

                // The battle input canvas group starts switched off.
                UIManager.Instance.ToggleCanvasGroup("BattleInputHolder", false);

                // Create an RT for the background
                if (BattleLogic.Instance.BattleCamera.targetTexture == null)
                {
                    // The render texture is made only while the camera has none, so later calls
                    // keep the existing one. Its size is the screen size times the two
                    // multipliers, rounded: a 1920 x 1080 screen at 0.5 gives 960 x 540.
                    RenderTexture renderTexture = GameLogic.Instance.MakeRenderTexture(
                        Mathf.RoundToInt(Screen.width * HORIZONTAL_RESOLUTION_MULTIPLIER),
                        Mathf.RoundToInt(Screen.height * VERTICAL_RESOLUTION_MULTIPLIER), 
                        BattleLogic.Instance.BattleCamera, BattleLogic.Instance.SceneryUI);
                    // SceneryUI is switched on only when the texture is first made.
                    BattleLogic.Instance.SceneryUI.gameObject.SetActive(true);
                }
            }
            
            // Spawn heroes
            foreach (BattleHero hero in Heroes)
            {
                // Null entries in Heroes are skipped.
                if (hero != null)
                {
                    // Heroes turn toward -x, toward a point 10 units to their left; enemies
                    // spawned later turn toward +x.
                    hero.TurnTo(hero.Position + Vector3.left * 10f);
                    hero.TakeDamage(0f);
                    hero.SetBattle(this);
                    // Each hero gets a random action-point value from 0 to 999999, because the int
                    // overload of Random.Range excludes its upper bound.
                    hero.SetActionPoints(UnityEngine.Random.Range(0, 1000000));
                    // Max hitpoints are summed before the death check, so heroes that are already
                    // dead still count in InitialTotalHitpoints.
                    InitialTotalHitpoints += hero.GetMaxHitpoints();

                    // A hero that is already dead dies and is removed at once.
                    if (hero.IsDead)
                    {
                        hero.Die();
                        hero.Remove();
                    }
                }
            }

            // The displayed gold and gem counters start from the player's current amounts.
            displayedGold = Player.Instance.GetResource(ResourceType.GOLD);
            displayedGems = Player.Instance.GetResource(ResourceType.GEMS);
            ScheduleResourceBarUpdate();
            InitWaveEnemyList();
            
            if (!IsSimulating)
            {
                // FirstTime holds when this world, zone, mission and difficulty have not been
                // completed; only then does the start conversation play.
                FirstTime = !MissionManager.Instance.HasCompletedMission(
                    MissionManager.Instance.CurrentWorld.GetNameKey(),
                    MissionManager.Instance.CurrentZoneIndex,
                    MissionManager.Instance.CurrentMissionIndex,
                    MissionManager.Instance.CurrentDifficulty);
                if (FirstTime)
                {
                    ConversationManager.Instance.StartConversation(MissionDifficulty.ConversationAtStart);
                }
            }

            IsRunning = true;
        }

        public void SetPaused(bool isPaused)
        {
            // Pausing stops the battle and game time (timeScale 0). With a frame cap, the menu
            // rate applies while paused and the battle rate while running; without a cap,
            // targetFrameRate is 0.
            IsRunning = !isPaused;
            Time.timeScale = isPaused ?
                0 :
                1;
            Application.targetFrameRate = GameLogic.Instance.IsFramerateLimited ?
                isPaused ? GameLogic.MENU_FRAMES_PER_SECOND : GameLogic.BATTLE_FRAMES_PER_SECOND :
                0;
            // While the battle runs the screen never sleeps; when paused, the system setting
            // applies again.
            Screen.sleepTimeout = isPaused ?
                SleepTimeout.SystemSetting :
                SleepTimeout.NeverSleep; // To allow pausing
        }

        /// <summary>
        /// The bomb logic is always created, and it gets the explosion template. A prefab and a
        /// sound need a template and a battle that is not simulated, and each is skipped on its own
        /// when its name is null.
        /// </summary>
        public Bomb SpawnBomb(Creature originator, Vector3 startPosition, Vector3 targetPosition, DamageType damageType, float attackDamage, float damageMultiplier, Faction faction, ProjectileTemplate template, ProjectileTemplate explosionTemplate)
        {
            Bomb bomb = new Bomb(originator, startPosition, targetPosition, damageType, attackDamage, damageMultiplier, faction, explosionTemplate);
            if (!IsSimulating && template != null)
            {
                if (template.PrefabName != null)
                {
                    bomb.OnInstantiate(ResourceManager.Instance.SpawnResource(template.PrefabName));
                }
                if (template.CreationSound != null)
                {
                    SoundManager.Instance.PlaySound(template.CreationSound, startPosition);
                }
            }
            AddBattleObject(bomb);
            return bomb;
        }

        /// <summary>
        /// Creates a degeneration field and returns nothing; it applies negative regeneration of a
        /// tenth of the power, so power 50 gives -5 hitpoint regeneration.
        /// </summary>
        public void SpawnCorrosiveAcid(Vector3 center, float radius, int duration, float power, Faction faction, ProjectileTemplate template)
        {
            StatsField statsField = new StatsField(center, radius, duration, 500, 5000, new Stats().Set(Stat.HITPOINT_REGENERATION, -power * 0.1f), faction, StatusEffectType.DEGENERATION);
            if (!IsSimulating && template != null)
            {
                if (template.PrefabName != null)
                {
                    GameObject go = ResourceManager.Instance.SpawnResource(template.PrefabName);
                    // The prefab is scaled uniformly by the radius and is attached only when it
                    // spawned.
                    if (go)
                    {
                        go.transform.localScale = Vector3.one * radius;
                        statsField.OnInstantiate(go);
                    }
                }
                if (template.CreationSound != null)
                {
                    SoundManager.Instance.PlaySound(template.CreationSound, center);
                }
            }
            AddBattleObject(statsField);
        }

        /// <summary>
        /// Returns the explosion after registering it; its visuals follow the same template rules
        /// as SpawnBomb.
        /// </summary>
        public Explosion SpawnExplosion(Creature originator, Vector3 position, float radius, DamageType damageType, float damage, float damageMultiplier, int durationInMs, Faction faction, ProjectileTemplate template)
        {
            Explosion explosion = new Explosion(originator, position, radius, damageType, damage, damageMultiplier, durationInMs, faction);
            if (!IsSimulating && template != null)
            {
                if (template.PrefabName != null)
                {
                    explosion.OnInstantiate(ResourceManager.Instance.SpawnResource(template.PrefabName));
                }
                if (template.CreationSound != null)
                {
                    SoundManager.Instance.PlaySound(template.CreationSound, position);
                }
            }
            AddBattleObject(explosion);
            return explosion;
        }

        /// <summary>
        /// A homing bullet follows a target creature rather than a point; its creation sound plays
        /// at the start position.
        /// </summary>
        public HomingBullet SpawnHomingBullet(Creature originator, Vector3 startPosition, Creature target, DamageType damageType, float attackDamage, float damageMultiplier, ProjectileTemplate template)
        {
            HomingBullet homingBullet = new HomingBullet(originator, startPosition, target, damageType, attackDamage, damageMultiplier);
            if (!IsSimulating && template != null)
            {
                if (template.PrefabName != null)
                {
                    homingBullet.OnInstantiate(ResourceManager.Instance.SpawnResource(template.PrefabName));
                }
                if (template.CreationSound != null)
                {
                    SoundManager.Instance.PlaySound(template.CreationSound, startPosition);
                }
            }
            AddBattleObject(homingBullet);
            return homingBullet;
        }

        /// <summary>
        /// A blinding field whose stats set SMOKE_SCREEN to 1 and RANGE_MULTIPLIER to -0.8; its
        /// prefab is scaled by the radius, as the acid field's is.
        /// </summary>
        public void SpawnSmokeScreen(Vector3 center, float radius, int duration, Faction faction, ProjectileTemplate template)
        {
            StatsField statsField = new StatsField(center, radius, duration, 500, 500, new Stats().Set(Stat.SMOKE_SCREEN, 1f).Set(Stat.RANGE_MULTIPLIER, -0.8f), faction, StatusEffectType.BLINDED);
            if (!IsSimulating && template != null)
            {
                if (template.PrefabName != null)
                {
                    GameObject go = ResourceManager.Instance.SpawnResource(template.PrefabName);
                    if (go)
                    {
                        go.transform.localScale = Vector3.one * radius;
                        statsField.OnInstantiate(go);
                    }
                }
                if (template.CreationSound != null)
                {
                    SoundManager.Instance.PlaySound(template.CreationSound, center);
                }
            }
            AddBattleObject(statsField);
        }

        /// <summary>
        /// Visuals go through SpawnBattleObjectVisualisation, which checks IsSimulating and the
        /// template itself.
        /// </summary>
        public TinyMissile SpawnTinyMissile(Creature originator, Vector3 startPosition, Vector3 targetPosition, DamageType damageType, float attackDamage, float damageMultiplier, Faction faction, ProjectileTemplate template)
        {
            TinyMissile tinyMissile = new TinyMissile(originator, startPosition, targetPosition, damageType, attackDamage, damageMultiplier, faction);
            SpawnBattleObjectVisualisation(tinyMissile, template, startPosition);
            AddBattleObject(tinyMissile);
            return tinyMissile;
        }

        /// <summary>
        /// No prefab is attached here; only the creation sound plays, at the world origin. The
        /// airstrike keeps both templates for its bombs.
        /// </summary>
        public Airstrike SpawnAirstrike(Creature originator, float damagePerBomb, float damageMultiplier, Faction faction, ProjectileTemplate template, ProjectileTemplate bombTemplate)
        {
            Airstrike airstrike = new Airstrike(originator, damagePerBomb, damageMultiplier, faction, template, bombTemplate);
            if (!IsSimulating && template != null && template.CreationSound != null)
            {
                SoundManager.Instance.PlaySound(template.CreationSound, Vector3.zero);
            }
            AddBattleObject(airstrike);
            return airstrike;
        }

        /// <summary>
        /// Unlike the other spawners, this one does not add the bomb to the battle; only the caller
        /// holds it. In a simulation it is returned without visuals.
        /// </summary>
        public AirstrikeBomb SpawnAirstrikeBomb(Vector3 position, ProjectileTemplate template)
        {
            AirstrikeBomb airstrike = new AirstrikeBomb(position);
            if (!IsSimulating && template != null)
            {
                if (template.PrefabName != null)
                {
                    GameObject go = ResourceManager.Instance.SpawnResource(template.PrefabName);
                    if (go)
                    {
                        airstrike.OnInstantiate(go);
                    }
                }
                if (template.CreationSound != null)
                {
                    SoundManager.Instance.PlaySound(template.CreationSound, position);
                }
            }
            return airstrike;
        }

        /// <summary>
        /// Only the chain template's sound plays here, at the start position; the chain receives
        /// both templates.
        /// </summary>
        public void SpawnTntChain(Creature originator, Vector3 startPosition, Vector3 endPosition, float damagePerBomb, float damageMultiplier, Faction faction, ProjectileTemplate chainTemplate, ProjectileTemplate tntTemplate)
        {
            TntChain tntChain = new TntChain(originator, startPosition, endPosition, damagePerBomb, damageMultiplier, faction, chainTemplate, tntTemplate);
            if (!IsSimulating && chainTemplate != null && chainTemplate.CreationSound != null)
            {
                SoundManager.Instance.PlaySound(chainTemplate.CreationSound, startPosition);
            }
            AddBattleObject(tntChain);
        }

        /// <summary>
        /// Cannonballs get a prefab but no creation sound.
        /// </summary>
        public void SpawnCannonball(Creature originator, Vector3 startPosition, Vector3 targetPosition, DamageType damageType, float attackDamage, float damageMultiplier, Faction faction, ProjectileTemplate template)
        {
            Cannonball cannonBall = new Cannonball(originator, startPosition, targetPosition, damageType, attackDamage, damageMultiplier, faction);
            if (!IsSimulating && template != null)
            {
                if (template.PrefabName != null)
                {
                    cannonBall.OnInstantiate(ResourceManager.Instance.SpawnResource(template.PrefabName));
                }
            }
            AddBattleObject(cannonBall);
        }

        public Chemical SpawnChemical(Creature originator, Vector3 startPosition, Vector3 targetPosition, DamageType damageType, float attackDamage, float damageMultiplier, Faction faction, ProjectileTemplate template)
        {
            Chemical chemical = new Chemical(originator, startPosition, targetPosition, damageType, attackDamage, damageMultiplier, faction);
            if (!IsSimulating && template != null)
            {
                if (template.PrefabName != null)
                {
                    chemical.OnInstantiate(ResourceManager.Instance.SpawnResource(template.PrefabName));
                }
                if (template.CreationSound != null)
                {
                    SoundManager.Instance.PlaySound(template.CreationSound, startPosition);
                }
            }
            AddBattleObject(chemical);
            return chemical;
        }

        /// <summary>
        /// The field uses a fixed prefab path with no template or sound; its visual appears
        /// whenever the battle is not simulated.
        /// </summary>
        public void SpawnChemicalField(Creature originator, Vector3 position, float radius, DamageType damageType, float damagePerSecond, float damageMultiplier, int durationInMs, Faction faction)
        {
            ChemicalField field = new ChemicalField(originator, position, radius, damageType, damagePerSecond, damageMultiplier, durationInMs, faction);
            if (!IsSimulating)
            {
                field.OnInstantiate(ResourceManager.Instance.SpawnResource("Prefabs/Battle/BattleObjects/ChemicalField"));
            }
            AddBattleObject(field);
        }

        /// <summary>
        /// The start position only places the beam visual; the bullet logic gets just the
        /// originator and the target.
        /// </summary>
        public InstantBullet SpawnInstantBullet(Creature originator, Vector3 startPosition, Creature target, DamageType damageType, SecondaryDamageType secondaryDamageType, float attackDamage, int delayInMs, float damageMultiplier, ProjectileTemplate template)
        {
            InstantBullet instantBullet = new InstantBullet(originator, target, damageType, secondaryDamageType, attackDamage, delayInMs, damageMultiplier);
            if (!IsSimulating)
            {
                SpawnBeamVisualisation(startPosition, target, template);
            }
            AddBattleObject(instantBullet);
            return instantBullet;
        }

        /// <summary>
        /// Here the beam starts at the originator's PROJECTILE body point.
        /// </summary>
        public InstantBullet SpawnInstantBullet(Creature originator, Creature target, DamageType damageType, SecondaryDamageType secondaryDamageType, float attackDamage, int delayInMs, float damageMultiplier, ProjectileTemplate template)
        {
            InstantBullet instantBullet = new InstantBullet(originator, target, damageType, secondaryDamageType, attackDamage, delayInMs, damageMultiplier);
            if (!IsSimulating)
            {
                SpawnBeamVisualisation(originator, target, template);
            }
            AddBattleObject(instantBullet);
            return instantBullet;
        }

        /// <summary>
        /// Spawns the beam prefab and returns it, or returns null when there is no template or
        /// prefab name. With SetBeam components the object gets its end points and lives 2 seconds;
        /// with only a LineRenderer it gets the points and lives 0.2 seconds; with neither it is
        /// destroyed at once and no sound plays.
        /// </summary>
        private GameObject SpawnBeamVisualisation(Vector3 weaponPosition, Creature target, ProjectileTemplate template)
        {
            if (template != null && template.PrefabName != null)
            {
                GameObject proj = ResourceManager.Instance.SpawnResource(template.PrefabName);
                if (proj)
                {
                    SetBeam[] beams = proj.GetComponentsInChildren<SetBeam>();
                    for (int i = 0; i < beams.Length; i++)
                    {
                        SetBeam beam = beams[i];
                        // Each beam runs from the weapon position to the target's aim point.
                        if (beam != null)
                        {
                            beam.SetPoints(weaponPosition, target.PositionToAimAt);
                        }
                    }
                    // If we didn't find an effect script, add the points automatically
                    if (beams.Length == 0)
                    {
                        LineRenderer lineRenderer = proj.GetComponent<LineRenderer>();
                        if (lineRenderer)
                        {
                            // Four points: the two ends plus the points 1% and 99% along. Weapon
                            // (0,0,0) and aim (10,0,0) give (0,0,0), (0.1,0,0), (9.9,0,0) and
                            // (10,0,0).
                            Vector3[] points = new Vector3[]
                            {
                                weaponPosition, Vector3.Lerp(weaponPosition, target.PositionToAimAt, 0.01f), Vector3.Lerp(weaponPosition, target.PositionToAimAt, 0.99f), target.PositionToAimAt
                            };
                            lineRenderer.SetVertexCount(points.Length);
                            lineRenderer.SetPositions(points);
                            if (template.CreationSound != null)
                            {
                                SoundManager.Instance.PlaySound(template.CreationSound, weaponPosition);
                            }
                            GameObject.Destroy(proj, 0.2f);
                        }
                        else
                        {
                            GameObject.Destroy(proj);
                        }
                    }
                    else
                    {
                        if (template.CreationSound != null)
                        {
                            SoundManager.Instance.PlaySound(template.CreationSound, weaponPosition);
                        }
                        GameObject.Destroy(proj, 2f);
                    }
                }
                return proj;
            }
            return null;
        }

        private GameObject SpawnBeamVisualisation(Creature originator, Creature target, ProjectileTemplate template)
        {
            // A null originator gives no visual and returns null.
            if (originator != null)
            {
                return SpawnBeamVisualisation(originator.Representation.GetPosition(BodyPoint.PROJECTILE), target, template);
            }
            return null;
        }

        /// <summary>
        /// Laserbeams use the same beam visual as instant bullets, starting at the originator's
        /// projectile point.
        /// </summary>
        public Laserbeam SpawnLaserbeam(Creature originator, Creature target, DamageType damageType, float attackDamage, int delayInMs, float damageMultiplier, ProjectileTemplate template)
        {
            Laserbeam laserbeam = new Laserbeam(originator, target, damageType, attackDamage, delayInMs, damageMultiplier);
            if (!IsSimulating)
            {
                SpawnBeamVisualisation(originator, target, template);
            }
            AddBattleObject(laserbeam);
            return laserbeam;
        }

        /// <summary>
        /// With the defaults the attack uses multiplier 1 and has no visual; a given template's
        /// effect appears at the target's position.
        /// </summary>
        public MeleeAttack SpawnMeleeAttack(Creature originator, Creature target, DamageType damageType, float attackDamage, int delayInMs, float damageMultiplier = 1f, ProjectileTemplate template = null)
        {
            MeleeAttack meleeAttack = new MeleeAttack(originator, target, damageType, attackDamage, delayInMs, damageMultiplier);
            if (!IsSimulating)
            {
                SpawnBattleObjectVisualisation(meleeAttack, template, target.Position);
            }
            AddBattleObject(meleeAttack);
            return meleeAttack;
        }

        /// <summary>
        /// The surge's visual and sound appear at the target's position as it is at spawn time; the
        /// surge receives both templates.
        /// </summary>
        public void SpawnPowersurge(Creature target, float radius, float damagePerSecond, int durationInMs, Faction faction, ProjectileTemplate template, ProjectileTemplate sparkTemplate)
        {
            Powersurge powersurge = new Powersurge(target, radius, damagePerSecond, durationInMs, faction, template, sparkTemplate);
            SpawnBattleObjectVisualisation(powersurge, template, target.Position);
            AddBattleObject(powersurge);
        }

        public void SpawnRainOfBullets(Vector3 position, float radius, float damagePerSecond, int durationInMs, Faction faction, ProjectileTemplate template, ProjectileTemplate bulletTemplate)
        {
            RainOfBullets rainOfBullets = new RainOfBullets(position, radius, damagePerSecond, durationInMs, faction, template, bulletTemplate);
            SpawnBattleObjectVisualisation(rainOfBullets, template, position);
            AddBattleObject(rainOfBullets);
        }

        /// <summary>
        /// The sentry keeps its originator, first target, ammo and duration; its visual uses the
        /// sentry template at the given position.
        /// </summary>
        public void SpawnSentry(Creature originator, Creature initialTarget, Vector3 position, float damagePerSecond, int ammo, int duration, Faction faction, ProjectileTemplate sentryTemplate, ProjectileTemplate bulletTemplate)
        {
            Sentry sentry = new Sentry(originator, initialTarget, position, damagePerSecond, ammo, duration, faction, sentryTemplate, bulletTemplate);
            SpawnBattleObjectVisualisation(sentry, sentryTemplate, position);
            AddBattleObject(sentry);
        }

        public SpiritAnimal SpawnSpiritAnimal(Creature originator, Vector3 position, DamageType damageType, float attackDamage, float damageMultiplier, float healingMultiplier, ProjectileTemplate spiritTemplate)
        {
            SpiritAnimal spiritAnimal = new SpiritAnimal(null, position, damageType, attackDamage, damageMultiplier, 0.5f);
            SpawnBattleObjectVisualisation(spiritAnimal, spiritTemplate, position);
            AddBattleObject(spiritAnimal);
            return spiritAnimal;
        }

        /// <summary>
        /// Shared visual step for a battle that is not simulated and has a template: it attaches
        /// whatever SpawnResource returns for the prefab name and plays the creation sound,
        /// skipping each one whose name is null.
        /// </summary>
        private void SpawnBattleObjectVisualisation(BattleObject battleObject, ProjectileTemplate template, Vector3 position)
        {
            if (!IsSimulating && template != null)
            {
                if (template.PrefabName != null)
                {
                    battleObject.OnInstantiate(ResourceManager.Instance.SpawnResource(template.PrefabName));
                }
                if (template.CreationSound != null)
                {
                    SoundManager.Instance.PlaySound(template.CreationSound, position);
                }
            }
        }

        /// <summary>
        /// A drone takes a position, damage per second and two templates; its visuals follow the
        /// usual template rules.
        /// </summary>
        public void SpawnDrone(Vector3 position, float damagePerSecond, ProjectileTemplate droneTemplate, ProjectileTemplate bulletTemplate)
        {
            Drone drone = new Drone(position, damagePerSecond, droneTemplate, bulletTemplate);
            if (!IsSimulating && droneTemplate != null)
            {
                if (droneTemplate.PrefabName != null)
                {
                    drone.OnInstantiate(ResourceManager.Instance.SpawnResource(droneTemplate.PrefabName));
                }
                if (droneTemplate.CreationSound != null)
                {
                    SoundManager.Instance.PlaySound(droneTemplate.CreationSound, position);
                }
            }
            AddBattleObject(drone);
        }

        /// <summary>
        /// Makes one WaveEnemy marker under WaveEnemyList for each creature left in the wave, after
        /// clearing the list of marker references.
        /// </summary>
        private void InitWaveEnemyList()
        {
            int creaturesLeft = Wave.GetCreaturesLeft();
            Transform holder = UIManager.Instance.Find("WaveEnemyList").transform;
            WaveEnemyListElements.Clear();
            for (int i = 0; i < creaturesLeft; i++)
            {
                GameObject waveEnemy = ResourceManager.Instance.SpawnResource("Prefabs/Battle/UI/WaveEnemy");
                waveEnemy.transform.SetParent(holder, false);
                WaveEnemyListElements.Add(waveEnemy);
            }
        }

        /// <summary>
        /// The Drop object is always created. Its prefab depends on the loot kind, and loot that is
        /// neither equipment nor resources gets no visual.
        /// </summary>
        public void SpawnDrop(LootItem drop, Vector3 position)
        {
            Drop dropBattleObject = new Drop(this, drop, position);
            if (!IsSimulating)
            {
                GameObject go = null;
                if (drop is EquipmentLootItem)
                {
                    go = ResourceManager.Instance.SpawnResource("Prefabs/Battle/BattleObjects/EquipmentDrop");
                }
                else if (drop is ResourcesLootItem)
                {
                    // Each resource type picks a prefab: YELLOW uses the orange power core,
                    // ORICHALCUM the scrap metal, and any unlisted type the crafting materials
                    // drop.
                    switch ((drop as ResourcesLootItem).GetResourceType())
                    {
                        case ResourceType.GOLD:
                            go = ResourceManager.Instance.SpawnResource("Prefabs/Battle/BattleObjects/GoldDrop");
                            break;
                        case ResourceType.GEMS:
                            go = ResourceManager.Instance.SpawnResource("Prefabs/Battle/BattleObjects/GemsDrop");
                            break;
                        case ResourceType.RED:
                            go = ResourceManager.Instance.SpawnResource("Prefabs/Battle/BattleObjects/PowerCoreRed");
                            break;
                        case ResourceType.YELLOW:
                            go = ResourceManager.Instance.SpawnResource("Prefabs/Battle/BattleObjects/PowerCoreOrange");
                            break;
                        case ResourceType.GREEN:
                            go = ResourceManager.Instance.SpawnResource("Prefabs/Battle/BattleObjects/PowerCoreGreen");
                            break;
                        case ResourceType.PURPLE:
                            go = ResourceManager.Instance.SpawnResource("Prefabs/Battle/BattleObjects/PowerCorePurple");
                            break;
                        case ResourceType.BLUE:
                            go = ResourceManager.Instance.SpawnResource("Prefabs/Battle/BattleObjects/PowerCoreBlue");
                            break;
                        case ResourceType.ORICHALCUM:
                            go = ResourceManager.Instance.SpawnResource("Prefabs/Battle/BattleObjects/ScrapMetal");
                            break;
                        default:
                            go = ResourceManager.Instance.SpawnResource("Prefabs/Battle/BattleObjects/CraftingMaterialsDrop");
                            break;
                    }
                }
                if (go)
                {
                    dropBattleObject.OnInstantiate(go);
                }
            }
            AddBattleObject(dropBattleObject);
        }

        /// <summary>
        /// NONE is ignored. The drop is created only when AddResource accepts one resource of the
        /// type; otherwise nothing appears.
        /// </summary>
        public void SpawnAbilityResourceDrop(AbilityResource type, int amount, Vector3 position)
        {
            if (type == AbilityResource.NONE)
            {
                return;
            }
            if (AddResource(type, 1))
            {
                AbilityResourceDrop abilityResourceDrop = new AbilityResourceDrop(this, type, position);
                if (!IsSimulating)
                {
                    // AP and any unlisted type have no prefab, so their drop exists without a
                    // visual.
                    string name = null;
                    switch (type)
                    {
                        case AbilityResource.RED:
                            name = "Prefabs/Battle/UI/Resources/RedResource";
                            break;
                        case AbilityResource.PURPLE:
                            name = "Prefabs/Battle/UI/Resources/PurpleResource";
                            break;
                        case AbilityResource.YELLOW:
                            name = "Prefabs/Battle/UI/Resources/YellowResource";
                            break;
                        case AbilityResource.GREEN:
                            name = "Prefabs/Battle/UI/Resources/GreenResource";
                            break;
                        case AbilityResource.BLUE:
                            name = "Prefabs/Battle/UI/Resources/BlueResource";
                            break;
                        case AbilityResource.COLOURLESS:
                            name = "Prefabs/Battle/UI/Resources/ColourlessResource";
                            break;
                    }
                    if (name != null)
                    {
                        GameObject go = ResourceManager.Instance.SpawnResource(name);
                        if (go)
                        {
                            abilityResourceDrop.OnInstantiate(go);
                        }
                    }
                }
                AddBattleObject(abilityResourceDrop);
            }
        }

        /// <summary>
        /// Creates the object that shows a resource leaving slot index. It is registered only
        /// together with its visual, so it is never added in a simulation, for AP, or when the
        /// prefab fails to spawn.
        /// </summary>
        public void SpawnAbilityResourceSpend(AbilityResource type, int index)
        {
            if (type == AbilityResource.NONE)
            {
                return;
            }
            AbilityResourceSpend abilityResourceSpend = new AbilityResourceSpend(this, type, index);
            if (!IsSimulating)
            {
                string name = null;
                switch (type)
                {
                    case AbilityResource.RED:
                        name = "Prefabs/Battle/UI/Resources/RedResource";
                        break;
                    case AbilityResource.PURPLE:
                        name = "Prefabs/Battle/UI/Resources/PurpleResource";
                        break;
                    case AbilityResource.YELLOW:
                        name = "Prefabs/Battle/UI/Resources/YellowResource";
                        break;
                    case AbilityResource.GREEN:
                        name = "Prefabs/Battle/UI/Resources/GreenResource";
                        break;
                    case AbilityResource.BLUE:
                        name = "Prefabs/Battle/UI/Resources/BlueResource";
                        break;
                    case AbilityResource.COLOURLESS:
                        name = "Prefabs/Battle/UI/Resources/ColourlessResource";
                        break;
                }
                if (name != null)
                {
                    GameObject go = ResourceManager.Instance.SpawnResource(name);
                    if (go)
                    {
                        abilityResourceSpend.OnInstantiate(go);
                        AddBattleObject(abilityResourceSpend);
                    }
                }
            }
        }

        /**
         * Spawn a WaveElement.
         */
        public Creature SpawnEnemy(WaveElement element)
        {
            // Adds the battle's monster level offset to the wave level: level 5 with offset 2
            // spawns a level 7 enemy.
            return SpawnEnemy(element.Type, element.Level + this.MonsterLevelOffset, element.SpawnLocation.Get(), element.ResourceDistribution);
        }
        public Creature SpawnEnemy(string templateName, int level, Vector3 spawnLocation, IAbilityResourceDistribution distribution = null)
        {
            // An unknown template name returns null and creates nothing.
            EnemyTemplate template = EnemyDatabase.Instance.Get(templateName);
            Creature creature = null;
            CreatureAI ai = null;
            if (template != null)
            {
                // Stats come from the template for the requested level.
                Stats stats = template.GetStats(level);
                Resistances resistance = template.GetResistances();
                
                string className = template.ClassName;
                string aiName = template.AiName;
                BattleEquipment[] equipments = null;
                PassiveBattleAbility[] weaponAbilities = null;
                // A template weapon becomes the only equipment and its passive ability the only
                // weapon ability; without a weapon both stay null.
                if (template.Weapon != null)
                {
                    equipments = new BattleEquipment[] { BattleWeapon.FromWeapon(template.Weapon) };
                    weaponAbilities = new PassiveBattleAbility[] {
                        PassiveBattleAbility.FromPassiveAbility(template.Weapon != null ? template.Weapon.GetPassiveAbility() : null)
                    };
                }
                List<BattleAbility> generated = new List<BattleAbility>();
                // Every enemy gets a level 1 AutoAttack first, followed by the template's active
                // abilities.
                generated.Add(BattleAbility.FromActiveAbility(ActiveAbility.ForMonster("AutoAttack", 1), true));
                if (template.ActiveAbilities != null)
                {
                    generated.AddRange(template.ActiveAbilities.Select(
                        x => BattleAbility.FromActiveAbility(x, true)));
                }

                // The representation is spawned before the AI is known, so it has to be removed
                // again when no AI matches.
                RepresentationInterface representation = GetRepresentation(template.PrefabName, spawnLocation);

                // Every class name leads to a plain Creature.
                switch (className)
                {
                    default:
                        creature = new Creature(stats, resistance, equipments, generated, weaponAbilities, representation, className);
                        break;
                }
                // The AI is chosen by name. Configs are cast with as, so a config of another type
                // is passed as null. MeleeEnemy and RangedEnemy both use SimpleTurnBasedAI.
                switch (aiName)
                {
                    case "Ability":
                        ai = new TurnBasedAbilityAI((object)template.Config as TurnBasedAbilityAIConfig);
                        break;
                    case "Boss1":
                        ai = new Boss1AI((object)template.Config as Boss1AIConfig);
                        break;
                    case "Boss2":
                        ai = new Boss2AI();
                        break;
                    case "Boss3":
                        ai = new Boss3AI();
                        break;
                    case "Boss4":
                        ai = new Boss4AI();
                        break;
                    case "Boss5":
                        ai = new Boss5AI();
                        break;
                    case "BulkyHealer":
                        ai = new BulkyHealerAI();
                        break;
                    case "BoxEnemy":
                        ai = new BoxAI();
                        break;
                    case "Enrager":
                        ai = new EnragerAI();
                        break;
                    case "Healer":
                        ai = new HealerAI();
                        break;
                    case "Idle":
                        ai = new IdleAI();
                        break;
                    case "MagneticBeacon":
                        ai = new MagneticBeaconAI();
                        break;
                    case "MeleeEnemy":
                        ai = new SimpleTurnBasedAI();
                        break;
                    case "RangedEnemy":
                        ai = new SimpleTurnBasedAI();
                        break;
                    case "Sniper":
                        ai = new SniperAI();
                        break;
                    case "Suicider":
                        ai = new SuiciderAI();
                        break;
                    case "SystemOverclocker":
                        ai = new SystemOverclockerAI();
                        break;
                    case "Swarm":
                        ai = new SwarmAI((object)template.Config as SwarmAIConfig);
                        break;
                    case "TinySwarm":
                        ai = new TinySwarmAI();
                        break;
                }

                // With an unknown AI name, the representation is removed and the creature is not
                // added to the battle.
                if (creature != null && ai != null)
                {
                    creature.SetAI(ai);
                    creature.SetBattle(this);
                    creature.SetTemplate(template);
                    representation.SetCreature(creature);
                    representation.SetWeapon(creature.GetWeapon());
                    // Enemies face +x, the opposite way to the heroes turned in Start.
                    representation.TurnTo(creature.Position + Vector3.right);

                    AddCreature(creature);
                    // Each new enemy gets a 2-second animation status effect with the SPAWNED
                    // visual.
                    AddStatusEffect(creature, new AnimationStatusEffect(2f), StatusEffectType.NONE, VisualStatusEffectType.SPAWNED);
                }
                else
                {
                    representation.Remove();
                }
            }
            return creature;
        }

        /// <summary>
        /// Shared defaults, used when AddStatusEffect receives no parameters.
        /// </summary>
        private static readonly StatusEffectRepresentationParameters DEFAULT_STATUSEFFECT_REPRESENTATION_PARAMETERS = new StatusEffectRepresentationParameters();
        /// <summary>
        /// Adds an effect with no type and no visual, so no existing effect is replaced.
        /// </summary>
        public void AddStatusEffect(Creature creature, StatusEffect statusEffect)
        {
            AddStatusEffect(creature, statusEffect, StatusEffectType.NONE, VisualStatusEffectType.NONE);
        }

        /// <summary>
        /// Names the effect by its type and, unless simulating, wraps it in a visual chosen by the
        /// visual type. It then replaces any effect of the same type, adds the result to the
        /// creature and returns the wrapper. Visual types without a case, and every type in a
        /// simulation, keep the plain effect.
        /// </summary>
        public IStatusEffect AddStatusEffect(
            Creature creature,
            StatusEffect statusEffect,
            StatusEffectType statusEffectType,
            VisualStatusEffectType visualStatusEffectType = VisualStatusEffectType.NONE,
            StatusEffectRepresentationParameters? parameters = null)
        {
            IStatusEffect representedStatusEffect = statusEffect;
            // Parameters from the caller replace the defaults; only the CUT case reads them.
            StatusEffectRepresentationParameters representationParameters = parameters.HasValue ?
                parameters.Value :
                DEFAULT_STATUSEFFECT_REPRESENTATION_PARAMETERS;
            statusEffect.SetName(statusEffectType);
            // The creature's status effect scale sizes every prefab spawned here.
            Vector3 statusEffectScale = creature.GetStatusEffectScale();
            if (!IsSimulating)
            {
                switch (visualStatusEffectType)
                {
                    case VisualStatusEffectType.ABILITY_SHIELD:
                        representedStatusEffect = this.SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/Abilities/AbilityShield", statusEffectScale, BodyPoint.AIM);
                        SoundManager.Instance.PlaySound("assets://sounds-abilities/msfx_shield_glass_open", creature.Position);
                        break;
                    case VisualStatusEffectType.BLINDED:
                        representedStatusEffect = SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/StatusEffects/stun_A", statusEffectScale, BodyPoint.HEAD);
                        break;
                    case VisualStatusEffectType.BURNING:
                        representedStatusEffect = SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/Abilities/Ignite", statusEffectScale);
                        break;
                    case VisualStatusEffectType.CHARMED:
                        representedStatusEffect = SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/StatusEffects/Charmed", statusEffectScale, BodyPoint.HEAD);
                        break;
                    case VisualStatusEffectType.CONVERT:
                        representedStatusEffect = this.SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/Abilities/Convert", statusEffectScale, BodyPoint.HEAD);
                        SoundManager.Instance.PlaySound("assets://sounds-abilities/Magic Game Rune Buff", creature.Position);
                        break;
                    case VisualStatusEffectType.CUT:
                        GameObject cut = ResourceManager.Instance.SpawnResource("Prefabs/Battle/StatusEffects/Cut");
                        if (cut)
                        {
                            // The bead count is parameters.integer capped at 10, and the beads sit
                            // in a ring at angles i * 360 / count using integer division: 4 beads
                            // sit at 0, 90, 180 and 270 degrees, each 1 unit out and 1 unit up.
                            int beadCount = Mathf.Min(representationParameters.integer, 10);
                            for (int i = 0; i < beadCount; i++)
                            {
                                GameObject drop = ResourceManager.Instance.SpawnResource("Prefabs/Battle/StatusEffects/bloodDrop");
                                if (drop)
                                {
                                    drop.transform.parent = cut.transform;
                                    drop.transform.localPosition = Quaternion.Euler(0f, i * 360 / beadCount, 0f) * Vector3.forward + Vector3.up;
                                    drop.transform.localEulerAngles = new Vector3(0f, i * 360 / beadCount, 0f);
                                }
                            }

                            cut.transform.localScale = statusEffectScale;
                            // When the cut prefab fails to spawn, the effect stays unwrapped.
                            representedStatusEffect = new SimpleStatusEffectRepresentation(statusEffect, cut, BodyPoint.NONE);
                        }
                        break;
                    case VisualStatusEffectType.CHARGE:
                        representedStatusEffect = SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/Abilities/Charge", statusEffectScale, BodyPoint.FEET);
                        SoundManager.Instance.PlaySound("assets://sounds-abilities/msfx_chrono_gale_wind", creature.Position);
                        break;
                    case VisualStatusEffectType.DEGENERATION:
                        representedStatusEffect = SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/StatusEffects/Degeneration", statusEffectScale);
                        break;
                    case VisualStatusEffectType.DISABLED:
                        representedStatusEffect = SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/StatusEffects/stun_A", statusEffectScale, BodyPoint.HEAD);
                        break;
                    case VisualStatusEffectType.ENFEEBLED:
                        representedStatusEffect = SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/StatusEffects/Enfeebled", statusEffectScale);
                        break;
                    case VisualStatusEffectType.HASTE:
                        representedStatusEffect = SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/Abilities/Haste", statusEffectScale, BodyPoint.FEET);
                        SoundManager.Instance.PlaySound("assets://sounds-abilities/timer_12_loopHalf", creature.Position);
                        break;
                    case VisualStatusEffectType.IGNITE:
                        representedStatusEffect = this.SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/Abilities/Ignite", statusEffectScale);
                        SoundManager.Instance.PlaySound("assets://sounds-abilities/msfx_explosion_2_burn", creature.Position);
                        break;
                    case VisualStatusEffectType.LOCKDOWN:
                        representedStatusEffect = SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/StatusEffects/stun_A", statusEffectScale, BodyPoint.HEAD);
                        break;
                    case VisualStatusEffectType.MARK:
                        // MARK uses the tutorial representation and is not scaled.
                        representedStatusEffect = new TutorialStatusEffectRepresentation(statusEffect, "Prefabs/Battle/Abilities/Mark");
                        break;
                    case VisualStatusEffectType.MARTYRS_SHIELD:
                        representedStatusEffect = this.SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/Abilities/PhysicalShield", statusEffectScale, BodyPoint.AIM);
                        SoundManager.Instance.PlaySound("assets://sounds-abilities/sfx_shield", creature.Position);
                        break;
                    case VisualStatusEffectType.MEDICINAL_HERBS:
                        representedStatusEffect = SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/Abilities/MedicinalHerbs", statusEffectScale);
                        break;
                    case VisualStatusEffectType.PHYSICAL_SHIELD:
                        representedStatusEffect = this.SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/Abilities/PhysicalShield", statusEffectScale, BodyPoint.AIM);
                        SoundManager.Instance.PlaySound("assets://sounds-abilities/sfx_shield", creature.Position);
                        break;
                    case VisualStatusEffectType.PROTECTION:
                        representedStatusEffect = SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/StatusEffects/Protection", statusEffectScale);
                        break;
                    case VisualStatusEffectType.RECLAMATION:
                        representedStatusEffect = SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/Abilities/Reclamation", statusEffectScale);
                        break;
                    case VisualStatusEffectType.REGENERATION:
                        representedStatusEffect = SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/StatusEffects/Regeneration", statusEffectScale);
                        break;
                    case VisualStatusEffectType.REMEDY:
                        representedStatusEffect = this.SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/Abilities/Remedy", statusEffectScale, BodyPoint.AIM);
                        SoundManager.Instance.PlaySound("assets://sounds-abilities/Magic Game Twink Support Buff", creature.Position);
                        break;
                    case VisualStatusEffectType.REPAIR:
                        representedStatusEffect = SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/Abilities/Repair", statusEffectScale, BodyPoint.HEAD);
                        break;
                    case VisualStatusEffectType.SLOW:
                        representedStatusEffect = SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/Abilities/Slow", statusEffectScale, BodyPoint.FEET);
                        break;
                    case VisualStatusEffectType.SPAWNED:
                        representedStatusEffect = this.SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/Abilities/SpawnUnitEffect", statusEffectScale);
                        break;
                    case VisualStatusEffectType.TIMED_LIFE:
                        representedStatusEffect = this.SpawnStatusEffectRepresentation(statusEffect, "Prefabs/Battle/StatusEffects/TimedLife", statusEffectScale);
                        break;
                }
            }
            // A typed effect replaces any earlier effect of that type on the creature, so
            // same-typed effects do not stack; NONE effects are never removed here.
            if (statusEffectType != StatusEffectType.NONE)
            {
                creature.RemoveStatusEffectByType(statusEffectType);
            }
            creature.AddStatusEffect(representedStatusEffect);
            // Update status effect visual effect location since at time of spawn the creature has no representation yet
            representedStatusEffect.VisualTick(creature, this, 0f);
            return representedStatusEffect;
        }

        /// <summary>
        /// Scales the prefab when it spawned; the wrapper is made even when it did not.
        /// </summary>
        private IStatusEffect SpawnStatusEffectRepresentation(StatusEffect statusEffect, string prefabName, Vector3 scale, BodyPoint bodyPoint = BodyPoint.NONE)
        {
            GameObject go = ResourceManager.Instance.SpawnResource(prefabName);
            if (go)
            {
                go.transform.localScale = scale;
            }
            return new SimpleStatusEffectRepresentation(statusEffect, go, bodyPoint);
        }

        /// <summary>
        /// While the enemy loop runs, new creatures wait in CreaturesToAdd, so Creatures does not
        /// change during iteration; queued creatures are not added to AllCreatures here either.
        /// </summary>
        public void AddCreature(Creature creature)
        {
            if (IsInEnemyLoop)
            {
                CreaturesToAdd.Add(creature);
            }
            else
            {
                // Outside the loop a creature goes into both Creatures and AllCreatures.
                Creatures.Add(creature);
                AllCreatures.Add(creature);
            }
        }

        /// <summary>
        /// Battle objects are deferred in the same way while BattleObjects is being iterated.
        /// </summary>
        public void AddBattleObject(BattleObject battleObject)
        {
            if (IsInBattleObjectLoop)
            {
                BattleObjectsToAdd.Add(battleObject);
            }
            else
            {
                BattleObjects.Add(battleObject);
            }
        }

        public void OnTouchDown(PointerEventData eventData, GameObject gameObject)
        {
            // A press on a creature collider uses that collider's own position; otherwise it uses
            // the raycast's world hit point.
            Vector3 position = (eventData.pointerPressRaycast.gameObject != null && eventData.pointerPressRaycast.gameObject.CompareTag("CreatureCollider")) ? eventData.pointerPressRaycast.gameObject.transform.position : eventData.pointerPressRaycast.worldPosition;
            HandleMouseDown(position);
        }

        public void OnTouchDrag(PointerEventData eventData, GameObject gameObject)
        {
            // Only single-pointer drags rotate the camera; a full screen width is 360 degrees,
            // rightward drags lower the angle, and the result is clamped to ±15. A 30-pixel drag
            // on a 1080-pixel-wide screen turns 10 degrees.
            if (Input.touchCount < 2)
            {
                CameraRotationY -= eventData.delta.x * 360f / Screen.width;
                CameraRotationY = Mathf.Clamp(CameraRotationY, -15f, 15f);
                // The stamp uses real time, so it advances even while the battle is paused.
                LastCameraEvent = Time.realtimeSinceStartup;
                UpdateCamera();
            }
        }

        public void OnPinch(float delta)
        {
        }

        public void OnTouchUp(PointerEventData eventData, GameObject gameObject)
        {
            // On release, a collider hit uses its parent's position, unlike OnTouchDown.
            Vector3 position = (eventData.pointerCurrentRaycast.gameObject != null && eventData.pointerCurrentRaycast.gameObject.CompareTag("CreatureCollider")) ? eventData.pointerCurrentRaycast.gameObject.transform.parent.position : eventData.pointerCurrentRaycast.worldPosition;
            HandleMouseUp(position);
        }

        private void HandleMouseDown(Vector3 worldPosition)
        {

        }

        private void HandleMouseDrag(Vector3 worldPosition)
        {

        }

        private void HandleMouseUp(Vector3 worldPosition)
        {
            // Taps act only while there is an active hero.
            if (ActiveHero != null)
            {
                // Finds the closest friend, kept only if it is a BattleHero, and the closest enemy
                // to the tap.
                BattleHero heroClicked = CreatureSearch.GetClosestFriend(this, null, worldPosition, null) as BattleHero;
                Creature enemyClicked = CreatureSearch.GetClosestEnemy(this, worldPosition);
                if (enemyClicked != null)
                {
                    if (heroClicked != null)
                    {
                        float distanceToEnemy = Vector3.Distance(enemyClicked.Position, worldPosition);
                        float heroDistance = Vector3.Distance(heroClicked.Position, worldPosition);
                        // The enemy wins only if it is nearer than the hero and within 2.5 units.
                        // An enemy 1.0 away and a hero 2.0 away targets the enemy; an enemy 3.0
                        // away and a hero 2.0 away selects the hero.
                        if (distanceToEnemy < heroDistance && distanceToEnemy <= 2.5f)
                        {
                            SetGlobalAttackTarget(enemyClicked);
                        }
                        else
                        if (heroDistance <= 2.5f)
                        {
                            // Tapping the selected hero again deselects it.
                            if (heroClicked == SelectedHero)
                            {
                                SetSelectedHero(null);
                            }
                            else
                            {
                                SetSelectedHero(heroClicked);
                            }
                        }
                    }
                    else
                    {
                        // When no hero is found, the closest enemy becomes the target at any
                        // distance.
                        SetGlobalAttackTarget(enemyClicked);
                    }
                }
                else if (heroClicked != null)
                {
                    // Without an enemy, a hero must still be within 2.5 units to be toggled.
                    float distance = Vector3.Distance(heroClicked.Position, worldPosition);
                    if (distance <= 2.5f)
                    {
                        if (heroClicked == SelectedHero)
                        {
                            SetSelectedHero(null);
                        }
                        else
                        {
                            SetSelectedHero(heroClicked);
                        }
                    }
                }
            }
        }

        private Vector3 ScreenPositionToWorldPosition(Vector3 screenPosition)
        {
            // Projects the screen point onto the y = 0 ground plane; a ray that misses the plane
            // gives Vector3.zero.
            Ray ray = BattleLogic.Instance.BattleCamera.ScreenPointToRay(screenPosition);
            Plane ground = new Plane(Vector3.up, Vector3.zero);
            float distance = 0f;
            Vector3 worldPosition = Vector3.zero;
            if (ground.Raycast(ray, out distance))
            {
                worldPosition = ray.GetPoint(distance);
            }
            return worldPosition;
        }

        private void UpdateGlobalAttackTarget()
        {
            // A missing or dead target is first replaced with a random enemy.
            GetGlobalAttackTarget();
            if (GlobalAttackTarget != null && !GlobalAttackTarget.IsDead)
            {
                // The Aim marker is made once under Holder, then moved to 0.05 above the target
                // and scaled to it on each update; it is destroyed when no living target remains.
                if (!GlobalAttackTargetGo)
                {
                    GlobalAttackTargetGo = ResourceManager.Instance.SpawnResource("Prefabs/Battle/UI/Aim");
                    GlobalAttackTargetGo.transform.SetParent(BattleLogic.Instance.Holder);
                }
                if (GlobalAttackTargetGo)
                {
                    GlobalAttackTargetGo.transform.position = GlobalAttackTarget.Position + Vector3.up * 0.05f;
                    GlobalAttackTargetGo.transform.localScale = GlobalAttackTarget.GetStatusEffectScale();
                }
            }
            else
            {
                if (GlobalAttackTargetGo)
                {
                    GameObject.Destroy(GlobalAttackTargetGo);
                    GlobalAttackTargetGo = null;
                }
            }
        }

        /// <summary>
        /// A target counts only while it is set and not dead.
        /// </summary>
        public bool HasGlobalAttackTarget()
        {
            return GlobalAttackTarget != null && !GlobalAttackTarget.IsDead;
        }

        public void SetGlobalAttackTarget(Creature globalAttackTarget)
        {
            GlobalAttackTarget = globalAttackTarget;
            // Analytics are sent only for displayed battles with a real target; every living
            // hero's auto-attack target is set, null included.
            if (!IsSimulating && GlobalAttackTarget != null)
            {
                Analytics.Instance.GenericSendEvent(
                    category: "Battle",
                    action: "SetGlobalTarget",
                    label: GlobalAttackTarget.Name);
            }
            for (int i = 0; i < Heroes.Count; i++)
            {
                if (Heroes[i] != null && !Heroes[i].IsDead)
                {
                    Heroes[i].SetAutoAttackTarget(GlobalAttackTarget);
                }
            }
        }

        public Creature GetGlobalAttackTarget()
        {
            // Calling this getter can pick a new random target, which also retargets the heroes
            // and may send analytics.
            if (!HasGlobalAttackTarget())
            {
                Creature creature = CreatureSearch.GetRandomEnemy(this);
                SetGlobalAttackTarget(creature);
            }
            return GlobalAttackTarget;
        }

        /// <summary>
        /// The hero target is simply the selected hero.
        /// </summary>
        public BattleHero GetHeroTarget()
        {
            return SelectedHero;
        }

        public void SetHeroTarget(BattleHero hero)
        {
            SetSelectedHero(hero);
        }

        private void UpdateRangeGOs()
        {
            // Starting both ranges at float.MinValue hides both rings unless a hero is selected
            // and no ability is; a range of 0 or less also hides its ring.
            float minRange = float.MinValue, maxRange = float.MinValue;
            if (SelectedHero != null && SelectedAbilityIndex < 0)
            {
                minRange = SelectedHero.GetMinimumAttackRange();
                maxRange = SelectedHero.GetAttackRange();
            }

            if (minRange > 0)
            {
                if (!HeroMinRangeGo)
                {
                    HeroMinRangeGo = ResourceManager.Instance.SpawnResource("Prefabs/Battle/UI/RangeIndicator");
                }
                if (HeroMinRangeGo)
                {
                    // The indicator is scaled to the diameter, so a range of 3 gives a 6 by 6
                    // ring.
                    HeroMinRangeGo.transform.localScale = new Vector3((minRange) * 2, 1f, (minRange) * 2);
                    HeroMinRangeGo.transform.position = SelectedHero.Position;
                }
            }
            else if (HeroMinRangeGo)
            {
                GameObject.Destroy(HeroMinRangeGo);
                HeroMinRangeGo = null;
            }

            if (maxRange > 0)
            {
                if (!HeroMaxRangeGo)
                {
                    HeroMaxRangeGo = ResourceManager.Instance.SpawnResource("Prefabs/Battle/UI/RangeIndicator");
                }
                if (HeroMaxRangeGo)
                {
                    HeroMaxRangeGo.transform.localScale = new Vector3((maxRange) * 2, 1f, (maxRange) * 2);
                    HeroMaxRangeGo.transform.position = SelectedHero.Position;
                }
            }
            else if (HeroMaxRangeGo)
            {
                GameObject.Destroy(HeroMaxRangeGo);
                HeroMaxRangeGo = null;
            }
        }
}
