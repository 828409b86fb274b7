/*
 * Keeps a bar of up to Capacity ability resources as an ordered list of slots, one entry per
 * resource, oldest first. The constructor fills it from starting counts, AddResource appends
 * entries, and TryTakeResources removes the newest entries of each paid type; both of these raise
 * Changed only when the slots changed. HasResources and GetCompletedResources compare a cost with
 * the counts that GetResources tallies. GetResourceBar returns a display copy that hides pending
 * resources and can pad empty slots with NONE.
 */
using System;
using System.Collections.Generic;

public class AbilityResourceBar
{
    /// <summary>
    /// Fixed order in which types are filled, checked and removed; NONE is left out of it.
    /// </summary>
    private static readonly AbilityResource[] Types = { AbilityResource.RED, AbilityResource.YELLOW, AbilityResource.GREEN, AbilityResource.BLUE, AbilityResource.PURPLE, AbilityResource.COLOURLESS, AbilityResource.AP };
    /// <summary>
    /// One entry per held resource in arrival order; the constructor and AddResource both stop at
    /// Capacity, so Count never exceeds it.
    /// </summary>
    private List<AbilityResource> Slots = new List<AbilityResource>();
    private int Capacity;

    /// <summary>
    /// Raised by AddResource and TryTakeResources; the constructor fills the bar without raising
    /// it.
    /// </summary>
    public event ChangedEventHandler Changed;

    public AbilityResourceBar(AbilityResources initialResources, int capacity)
    {
        Capacity = capacity;
        // Fills type by type in Types order until the bar is full, so earlier types win when the
        // start exceeds Capacity: capacity 10 with 4 red and 8 yellow keeps 4 red and 6 yellow.
        foreach (AbilityResource type in Types)
        {
            for (int i = 0; i < initialResources.GetResource(type) && Slots.Count < Capacity; i++)
            {
                Slots.Add(type);
            }
        }
    }

    private void OnChanged()
    {
        if (Changed != null)
        {
            Changed(this, EventArgs.Empty);
        }
    }

    public AbilityResources GetResources()
    {
        // Counts the slots per type into a new object, so changing the result leaves the bar
        // untouched.
        AbilityResources resources = new AbilityResources(0, 0, 0, 0, 0, 0);
        foreach (AbilityResource type in Slots)
        {
            resources.AddResource(type, 1);
        }
        return resources;
    }

    public int GetCount()
    {
        return Slots.Count;
    }

    public bool HasResources(AbilityResources cost)
    {
        // A null cost counts as affordable.
        if (cost == null) { return true; }
        AbilityResources available = GetResources();
        foreach (AbilityResource type in Types)
        {
            // Every type, AP included, must be covered; one type that falls short fails the whole
            // cost.
            if (available.GetResource(type) < cost.GetResource(type)) { return false; }
        }
        return true;
    }

    /// The part of the cost that the bar can pay.
    public AbilityResources GetCompletedResources(AbilityResources cost)
    {
        // Takes the smaller of held and asked for each type: holding 2 red against a cost of 3 red
        // and 1 blue, with no blue held, gives 2 red and 0 blue.
        AbilityResources available = GetResources();
        AbilityResources completed = new AbilityResources(0, 0, 0, 0, 0, 0);
        foreach (AbilityResource type in Types)
        {
            completed.AddResource(type, Math.Min(available.GetResource(type), cost.GetResource(type)));
        }
        return completed;
    }

    /// Takes as much of the cost as the bar holds, latest resources first, and returns what was taken.
    public AbilityResources TryTakeResources(AbilityResources cost)
    {
        // Takes only what GetCompletedResources says is held, so a partial payment still removes
        // what it can.
        AbilityResources taken = GetCompletedResources(cost);
        foreach (AbilityResource type in Types)
        {
            for (int i = 0; i < taken.GetResource(type); i++)
            {
                // LastIndexOf removes the newest slot of that type: [RED, YELLOW, RED] paying 1
                // red and 1 yellow leaves [RED].
                Slots.RemoveAt(Slots.LastIndexOf(type));
            }
        }
        // Listeners are told only when at least one resource was removed.
        if (taken.Total > 0) { OnChanged(); }
        return taken;
    }

    /// Returns false when nothing could be added (the bar is full).
    public bool AddResource(AbilityResource type, int amount)
    {
        bool added = false;
        // Stops at Capacity and ignores NONE: with 9 of 10 slots full, adding 3 stores 1 and still
        // returns true.
        for (int i = 0; i < amount && Slots.Count < Capacity && type != AbilityResource.NONE; i++)
        {
            Slots.Add(type);
            added = true;
        }
        // Changed fires once for the whole amount, not once per resource.
        if (added) { OnChanged(); }
        return added;
    }

    /// One entry per slot; resources still pending (on their way to the bar) are left out.
    public AbilityResource[] GetResourceBar(bool includeEmpty, AbilityResources pendingResources)
    {
        // Works on a copy, so display changes never touch Slots.
        List<AbilityResource> bar = new List<AbilityResource>(Slots);
        if (pendingResources != null)
        {
            foreach (AbilityResource type in Types)
            {
                // Hides as many of the newest entries of each type as are pending, stopping when
                // none of that type remains: slots [RED, BLUE, RED] with 1 pending red become
                // [RED, BLUE].
                for (int i = 0; i < pendingResources.GetResource(type) && bar.Contains(type); i++)
                {
                    bar.RemoveAt(bar.LastIndexOf(type));
                }
            }
        }
        // Pads with NONE up to Capacity, giving [RED, BLUE, NONE, NONE, NONE] for a capacity of 5.
        while (includeEmpty && bar.Count < Capacity)
        {
            bar.Add(AbilityResource.NONE);
        }
        return bar.ToArray();
    }
}
