/*
 * Keeps one lazily created registry of announcements keyed by each announcement's name key, filled
 * once by the constructor from hard-coded entries. Get returns the match, or logs an error and
 * returns null for an unknown key, and GetAnnouncements returns a new list of every stored value.
 */
using System.Collections.Generic;
using System.Linq;

public class AnnouncementDatabase
{
    private static AnnouncementDatabase _Instance;
    private int LoadHandle = -1;
    private Dictionary<string, Announcement> Announcements = new Dictionary<string, Announcement>();

    private static event GenericDelegate OnLoad;

    public static AnnouncementDatabase Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new AnnouncementDatabase();
            return _Instance;
        }
    }

    public AnnouncementDatabase()
    {
        LoadFromCode();
    }

    private void Add(Announcement announcement)
    {
        // Indexer assignment lets a duplicate name key replace the earlier entry instead of
        // throwing.
        Announcements[announcement.GetNameKey()] = announcement;
    }

    public Announcement Get(string nameKey)
    {
        Announcement announcement;
        if (Announcements.TryGetValue(nameKey, out announcement))
            return announcement;
        GameLogic.DebugLogError("Could not find announcement with nameKey (" + nameKey + ")");
        return null;
    }

    private void LoadFromCode()
    {
        Add(new Announcement("Announcement1", new List<Announcable>()));
    }

    public List<Announcement> GetAnnouncements()
    {
        return Announcements.Values.ToList();
    }
}
