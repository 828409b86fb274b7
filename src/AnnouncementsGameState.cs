/*
 * Shows the announcements screen. On entry it starts the menu music, rebuilds the list of
 * announcement items and shows the screen's canvas group; on exit it hides that group again. The
 * list parent and the scroll view are looked up once in the constructor. Each rebuild destroys the
 * previous items before it spawns new ones, so the item list holds only the current rows.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;


public class AnnouncementsGameState : GameState
{
    GameObject AnnouncementsList;
    List<GameObject> AnnouncementsListItems = new List<GameObject>();
    ScrollRect AnnouncementsScrollRect;

    bool Refreshing;

    public AnnouncementsGameState(GameStateManager manager) : base(manager)
    {
        AnnouncementsList = UIManager.Instance.Find("AnnouncementsList");
        AnnouncementsScrollRect = GameObject.Find("AnnouncementsHolder").GetComponent<ScrollRect>();
    }

    public override GameStateEnum GetName()
    {
        return GameStateEnum.ANNOUNCEMENTS;
    }

    public override bool EntryAction()
    {
        SoundManager.Instance.SetBackgroundMusic(SoundManager.Instance.Menu_Music);
        SoundManager.Instance.PauseBackground(false);

        RefreshAnnouncementsList();
        UIManager.Instance.ToggleCanvasGroup("AnnouncementsScreen", true);

        return true;
    }

    public override bool LoopAction()
    {
        return true;
    }

    public override bool ExitAction()
    {
        UIManager.Instance.ToggleCanvasGroup("AnnouncementsScreen", false);
        return true;
    }

    public void RefreshAnnouncementsList()
    {
        Refreshing = true;

        List<Announcement> announcements = AnnouncementDatabase.Instance.GetAnnouncements();

        // The sort is ascending by date, so the oldest announcement is spawned first and sits
        // first under the list parent.
        announcements =
            announcements.OrderBy(delegate(Announcement a) { return a.GetDate(); }).ToList();

        // Destroy is deferred to the end of the frame. Clearing the list right away drops the
        // references, so later calls such as DeselectAllItems never touch the old rows.
        AnnouncementsListItems.ForEach(delegate(GameObject go) { GameObject.Destroy(go);});
        AnnouncementsListItems.Clear();

        foreach (Announcement announcement in announcements)
        {
            // Announcements whose Display() is false get no row at all, so an empty database or
            // all-hidden entries leave the list empty.
            if (announcement.Display())
            {
                GameObject obj = ResourceManager.Instance.SpawnResource("Prefabs/UI/MainMenu/AnnouncementsScreen/AnnouncementItem");

                obj.transform.SetParent(AnnouncementsList.transform);
				obj.transform.localScale = GameLogic.AutoLocalScale;
				obj.transform.localPosition = Vector3.zero;

                AnnouncementsListItems.Add(obj);
            }
        }

        // Resets the scroll view to the bottom-left corner, which is the (0,0) end of ScrollRect's
        // normalized range.
        AnnouncementsScrollRect.normalizedPosition = new Vector2(0, 0);

        Refreshing = false;
    }

    public void DeselectAllItems()
    {
        foreach (GameObject obj in AnnouncementsListItems)
        {
            UIManager.Instance.SetButtonColorMultiplier(obj, 1);
        }
    }

    public override void AnnouncementClick(Announcement announcement, GameObject gameObject)
    {
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles result)
    {
        GameLogic.Instance.LoadSoundAssetBundles(result);

    }
}
