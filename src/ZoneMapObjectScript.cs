/*
 * Runs one zone marker on the world map. InitZoneObject fills in the zone name and icon and
 * colours up to five mission lights from MissionManager's completed and unlocked state. If nothing
 * is selected yet and the zone has an unlocked mission, it becomes the selected zone, and its
 * fight button is wired to open the mission list. A click plays a sound and selects the zone.
 * Pointer down records the press time, and Update calls OnLongPress once the hold passes the
 * threshold, unless pointer up or exit clears Pressed first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ZoneMapObjectScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler,
    IPointerClickHandler, IPointerExitHandler
{
    // Mission icon object names.
    private static string[] MissionIcons = new string[]
    {
        "MissionIcon0", "MissionIcon1", "MissionIcon2", "MissionIcon3", "MissionIcon4"
    };

    public GameState GameState;
    public bool Pressed;
    // Has the map object been pressed long enough to trigger a long press?
    private bool LongPressed;
    public float TimePressStarted;
    /// <summary>
    /// Seconds, static and shared by every marker.
    /// </summary>
    public static float PRESS_DURATION_THRESHOLD = 0.5f;

    public GameObject FightButton;
    public Zone Zone;
    public int ZoneIndex;
    public DifficultyTier Difficulty;

    void Update()
    {
        // Real time ignores timeScale, and clearing Pressed makes this fire once per press, e.g. a
        // press at 10.0 triggers on the first frame after 10.5.
        if (Pressed && Time.realtimeSinceStartup - TimePressStarted > PRESS_DURATION_THRESHOLD)
        {
            // We have held long enough to trigger a long press.
            Pressed = false;
            LongPressed = true;
            OnLongPress();
        }
    }

    // Initialize this zone object on the world map
    public bool InitZoneObject(World world, Zone zone, int zoneIndex, DifficultyTier difficulty, bool enableButton,
        GameState gameState)
    {
        bool result = false;

        Zone = zone;
        ZoneIndex = zoneIndex;
        // A null zone gives an empty name label.
        string zoneName = zone != null ? zone.GetName() : "";

        GameState = gameState;
        Difficulty = difficulty;

        Transform zoneNameObj = transform.Find("Icon/ZoneName");
        if (zoneNameObj)
        {
            UIManager.Instance.SetCanvasText(zoneNameObj.gameObject, zoneName);
        }

        Transform icon = transform.Find("Icon");
        if (icon)
        {
            // A null icon name leaves the icon's current sprite in place.
            string iconName = Zone.GetIconName();
            if (iconName != null)
            {
                var sprite = ResourceManager.Instance.LoadSprite("Textures/UI/WorldMap/WorldMap_GUI_Elements", iconName);
                UIManager.Instance.SetSprite(icon.gameObject, sprite);
            }
        }

        bool anyMissionUnlocked = false;
        int numMissions = zone.GetNumberOfMissions();
        // The five fixed slots are matched against the mission count, e.g. with 3 missions lights
        // 0 to 2 are coloured and 3 to 4 hidden. Slots missing from the hierarchy are skipped, and
        // missions past the fifth get no light.
        for (int i = 0; i < MissionIcons.Length; ++i)
        {
            var missionIconTransform = transform.Find(MissionIcons[i]);
            var missionIcon = missionIconTransform ? missionIconTransform.gameObject : null;
            if (missionIcon)
            {
                if (i < numMissions)
                {
                    // Determine the color of the mission icon
                    if (MissionManager.Instance.HasCompletedMission(world.GetNameKey(), zoneIndex, i, difficulty))
                    {
                        UIManager.Instance.SetSprite(missionIcon,
                            ResourceManager.Instance.LoadSprite("Textures/UI/WorldMap/WorldMap_GUI_Elements",
                                "BorderedBlueRight"));
                    }
                    else if (MissionManager.Instance.HasUnlockedMission(world.GetNameKey(), zoneIndex, i, difficulty))
                    {
                        UIManager.Instance.SetSprite(missionIcon,
                            ResourceManager.Instance.LoadSprite("Textures/UI/WorldMap/WorldMap_GUI_Elements",
                                "BorderedOrangeRight"));
                        anyMissionUnlocked = true;
                    }
                    else
                    {
                        UIManager.Instance.SetSprite(missionIcon,
                            ResourceManager.Instance.LoadSprite("Textures/UI/WorldMap/WorldMap_GUI_Elements",
                                "BorderedBlackRight"));
                    }
                }
                else
                {
                    // Disable any mission icon lights without a mission
                    missionIcon.SetActive(false);
                }
            }
        }

        // The first zone initialised with an unlocked mission while nothing is selected becomes
        // the selection, and its fight button is enabled whatever was passed in.
        if (MissionsGameState.Instance.SelectedFightButton == null && anyMissionUnlocked)
        {
            // Select the first zone by default.
            MissionsGameState.Instance.SetSelectedZone(Zone, ZoneIndex, FightButton);
            enableButton = true;
        }

        // Each call adds one more listener and none is removed here.
        FightButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            MissionsGameState.Instance.ShowMissionList();
            SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");
        });
        UIManager.Instance.EnableObject(FightButton, enableButton);

        // The highlight stays only when a mission is unlocked, difficulty is NORMAL and the zone
        // key is "Zone1".
        if (!anyMissionUnlocked || difficulty != DifficultyTier.NORMAL || zone.GetNameKey() != "Zone1")
        {
            // Only highlight the first zone on normal difficulty
            Transform highlight = transform.Find("SelectZoneButton/HighlightBackground");
            if (highlight)
            {
                UIManager.Instance.EnableObject(highlight.gameObject, false);
            }
        }

        return result;
    }

    // Unity callbacks
    public void OnPointerClick(PointerEventData eventData)
    {
        SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");
        // The fight button is passed along so the selection knows which zone's button to use.
        MissionsGameState.Instance.SetSelectedZone(Zone, ZoneIndex, FightButton);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        TimePressStarted = Time.realtimeSinceStartup;
        LongPressed = false;
        Pressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Releasing before the threshold cancels the pending long press.
        Pressed = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Dragging off the marker cancels the long press the same way.
        Pressed = false;
    }

    private void OnLongPress()
    {
    }
}
