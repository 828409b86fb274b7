/*
 * Holds the battle's shared state, which the other parts of the class read and write: scene
 * objects, clocks, field geometry, entity lists with their pending add and remove lists, the
 * action queue and turn state, the outcome, the tutorial step, resources and the camera.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/**
 * All properties.
 */
public partial class Battle
{
        // Scenery
        private GameObject SceneryGo;
        private string LoadedScene;
        // Select hero
        private GameObject HeroSelectGo;
        private GameObject HeroMinRangeGo;
        private GameObject HeroMaxRangeGo;
        private GameObject GlobalAttackTargetGo;
        // UI Holder
        private Transform HolderTransform;
        private float lastMaxRange, lastMinRange;

        /// <summary>
        /// In the methods that check it, IsSimulating turns off UI, analytics, loot drops and
        /// prefab representations.
        /// </summary>
        public bool IsRunning, IsSimulating;
        // The time in milliseconds that has ellapsed
        public int Milliseconds;
        // Accumulated millisecnods since last tick
        private int MillisecondAccumulator;
        // In milliseconds
        public const int MILLISECONDS_PER_TICK = 10;

        public const int SIMULATION_TICKS_PER_FRAME = 10;

        // The time spent while someone was acting
        public int BarMilliseconds;

        // World positions
        public const float HALFDEPTH_OF_BATTLE_FIELD = 4.0f;
        /// <summary>
        /// The field runs from x = -16 to 0; together with the half depth of 4, it covers a 16 by 8
        /// area.
        /// </summary>
        public const float WIDTH_OF_BATTLE_FIELD = 16.0f;
        /// <summary>
        /// These range values are 90%, 70%, 50%, 30% and 10% of the field width of 16.
        /// </summary>
        public const float LONG_RANGE = -14.4f;
        public const float MEDIUM_LONG_RANGE = -11.2f;
        public const float MEDIUM_RANGE = -8f;
        public const float MEDIUM_SHORT_RANGE = -4.8f;
        public const float SHORT_RANGE = -1.6f;

        /// <summary>
        /// Evenly spaced, 1.8 apart.
        /// </summary>
        public const float LEFT_SIDE = -3.6f;
        public const float LEFT_MID_SIDE = -1.8f;
        public const float MID_SIDE = 0f;
        public const float RIGHT_MID_SIDE = 1.8f;
        public const float RIGHT_SIDE = 3.6f;
        public const float FAR_RIGHT_SIDE = 5.4f;

        // Battle field definition
        public const bool SCENERY_IN_UI = true;

        // Resolution multiplier
        public const float HORIZONTAL_RESOLUTION_MULTIPLIER = 1.0f;

        // Resolution multiplier
        public const float VERTICAL_RESOLUTION_MULTIPLIER = 1.0f;

        // Resources that the player has gained in this battle
        private float displayedGold;
        /// <summary>
        /// Added to the player's stored totals for display only; displayedGold and displayedGems
        /// hold the animated values.
        /// </summary>
        private int goldCollectedInBattle;
        private float displayedGems;
        private int gemsCollectedInBattle;

        // The wave
        public List<BattleHero> Heroes;
        public List<Creature> HeroesAsCreatures;
        private Wave Wave;
        private int MonsterLevelOffset;
        private Mission Mission;
        private DifficultyTier Difficulty;
        private MissionDifficulty MissionDifficulty;

        // Loot
        private List<LootItem> Loot;
        private List<LootItem> VisualLoot;
        /// <summary>
        /// Replaced with a new list on each loot drop.
        /// </summary>
        private List<LootItem> VisualLootToRemove = new List<LootItem>();

        // Various collections of creatures
        public List<Creature> Creatures = new List<Creature>();
        /// <summary>
        /// Filled while the lists are being walked, and applied at the end of Tick.
        /// </summary>
        public List<Creature> CreaturesToRemove = new List<Creature>();
        public List<Creature> CreaturesToAdd = new List<Creature>();
        /// <summary>
        /// Receives the same additions and removals as Creatures in Tick.
        /// </summary>
        public List<Creature> AllCreatures = new List<Creature>();

        // Various collections of battle objects
        public List<BattleObject> BattleObjects = new List<BattleObject>();
        public List<BattleObject> BattleObjectsToRemove = new List<BattleObject>();
        public List<BattleObject> BattleObjectsToAdd = new List<BattleObject>();

        /// <summary>
        /// -1 means no ability is selected.
        /// </summary>
        private int SelectedAbilityIndex = -1;
        /// <summary>
        /// Thinks are appended at the back; actions are inserted at the front.
        /// </summary>
        private LinkedList<IActionQElement> ActionQ = new LinkedList<IActionQElement>();

        // Selection and turn state
        private BattleHero SelectedHero;
        public Creature GlobalAttackTarget;
        private float TurnTimer;
        /// <summary>
        /// Non-null while a hero is choosing; Tick freezes the world in the meantime.
        /// </summary>
        private BattleHero ActiveHero;
        /// <summary>
        /// The ability now playing; it holds back the queue and bar time.
        /// </summary>
        private CreatureAction ActiveAction;
        private bool IsInEnemyLoop;
        private bool IsInBattleObjectLoop;

        // Outcome
        private BattleOutcome outcome;
        /// <summary>
        /// Battle time in ms at which the outcome is handled, 3000 after it was detected.
        /// </summary>
        private int showOutcomeTime;
        private bool DidProcessOutcome;

        // Tutorial
        private int TutorialStep;

        private TurnBasedSimulationStrategy Strategy;

        // Ability resources
        private AbilityResourceBar ResourceBar;
        /// <summary>
        /// Shown on the bar but not yet part of it.
        /// </summary>
        private AbilityResources PendingResources;
        /// <summary>
        /// Built for each hero turn, with that hero's colour restrictions applied.
        /// </summary>
        private AbilityResourceBar ResourceBarForHero;
        public bool ResourceBarUpdateIsScheduled;

        // Wave enemy list
        private int WaveEnemiesDied;
        /// <summary>
        /// Indexes WaveEnemyListElements for the next spawn icon, as WaveEnemiesDied does for death
        /// icons.
        /// </summary>
        private int WaveEnemiesSpawned;
        private List<GameObject> WaveEnemyListElements = new List<GameObject>();

        // Camera rotation
        private float CameraRotationY;
        /// <summary>
        /// Real time of the last camera input; the camera recenters 5 seconds after it.
        /// </summary>
        private float LastCameraEvent;
        private float CameraZoom = 1f;

        /// <summary>
        /// When set, victory starts the mission's closing conversation.
        /// </summary>
        private bool FirstTime;

        // Totals reported at the end of an arena battle
        private int TotalTurnsTaken;
        private float TotalDamageTaken;
        /// <summary>
        /// Divisor for the damage percentage, held at 1 or more.
        /// </summary>
        private float InitialTotalHitpoints;

        // Timer constants
        public const float TIME_FOR_TURN = 5;

        // Determines if the battle system is active
        public const bool ACTIVE_BATTLE_SYSTEM = false;

        // Movement
        public const float SLOW_MOVEMENT_SPEED = 0.33333334f;
        public const float MEDIUM_MOVEMENT_SPEED = 1.0f;
        public const float FAST_MOVEMENT_SPEED = 1.66666663f;
}
