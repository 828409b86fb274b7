/*
 * Tests MissionManager's progress rules on a bare component created by Fresh, without starting the
 * game. Progress is fed either through LoadFromJSON or through GetProgress(...).Update. The checks
 * cover completion, unlocking per difficulty tier, and MissionPrerequisite built on that progress.
 */
using SimpleJSON;
using UnityEngine;
using Xunit;

public class MissionRuleTests
{
    // A MissionManager of its own, on an empty engine (no start).
    static MissionManager Fresh()
    {
        // Resetting the engine first lets the new component become MissionManager.Instance, which
        // the first test asserts.
        EngineLoop.Reset();
        return new GameObject("MissionManager").AddComponent<MissionManager>();
    }

    [Fact]
    public void LoadedProgressRollsAFinishedZoneOverAndHigherTiersWaitForTheLowerOne()
    {
        var missions = Fresh();
        Assert.Same(missions, MissionManager.Instance);
        // Zone1 (index 1) holds 3 missions, the last zone (5) 3 as well.
        missions.LoadFromJSON(JSON.Parse("{\"currentWorld\":\"World\",\"progress\":{\"World\":{\"0\":{\"zoneIndex\":1,\"missionIndex\":3}},\"DailyEvent2\":{\"0\":{\"zoneIndex\":0,\"missionIndex\":1}}}}"));
        // Mission 3 of zone 1 lies past that zone's three missions (indices 0 to 2), so loading
        // rolls progress over to (2, 0): (1, 2) is completed, (2, 0) is unlocked but not
        // completed, and (2, 1) stays locked.
        var normal = missions.GetProgress("World", DifficultyTier.NORMAL);
        Assert.Equal((2, 0), (normal.ZoneIndex, normal.MissionIndex));
        Assert.True(missions.HasCompletedMission("World", 1, 2, DifficultyTier.NORMAL) && missions.HasUnlockedMission("World", 2, 0, DifficultyTier.NORMAL));
        Assert.False(missions.HasCompletedMission("World", 2, 0, DifficultyTier.NORMAL) || missions.HasUnlockedMission("World", 2, 1, DifficultyTier.NORMAL));
        // An Update behind the current position leaves ZoneIndex at 2, so progress does not move
        // backwards.
        normal.Update(1, 0);
        Assert.Equal(2, normal.ZoneIndex);
        var ev = missions.GetProgress("DailyEvent2", DifficultyTier.NORMAL);
        Assert.Equal((0, 1), (ev.ZoneIndex, ev.MissionIndex));

        // Hard and very hard start in Zone1: a mission opens there by the tier's own progress and once the tier below completed it.
        Assert.True(missions.HasUnlockedMission("World", 1, 0, DifficultyTier.HARD));
        Assert.False(missions.HasUnlockedMission("World", 1, 1, DifficultyTier.HARD) || missions.HasUnlockedMission("World", 1, 0, DifficultyTier.VERY_HARD));
        // Hard progress at (1, 1) completes hard mission (1, 0), which unlocks very hard (1, 0)
        // but not (1, 1).
        missions.GetProgress("World", DifficultyTier.HARD).Update(1, 1);
        Assert.True(missions.HasUnlockedMission("World", 1, 0, DifficultyTier.VERY_HARD));
        Assert.False(missions.HasUnlockedMission("World", 1, 1, DifficultyTier.VERY_HARD));

        // The second load replaces the earlier progress; in the last zone, (5, 3) stays as loaded
        // with no rollover, and (5, 2) counts as completed.
        missions.LoadFromJSON(JSON.Parse("{\"progress\":{\"World\":{\"0\":{\"zoneIndex\":5,\"missionIndex\":3}}}}"));
        normal = missions.GetProgress("World", DifficultyTier.NORMAL);
        Assert.Equal((5, 3), (normal.ZoneIndex, normal.MissionIndex));
        Assert.True(missions.HasCompletedMission("World", 5, 2, DifficultyTier.NORMAL));
    }

    [Fact]
    public void AMissionPrerequisiteIsMetOnceItsMissionIsCompletedAtItsDifficulty()
    {
        var missions = Fresh();
        var normal = new MissionPrerequisite("Zone1Mission2");
        var hard = new MissionPrerequisite("Zone1Mission2", DifficultyTier.HARD);
        var ev = new MissionPrerequisite("DailyEvent3Zone1Mission1");
        // Two of two prerequisites, passed through ToJSON and JSONParser so the check also covers
        // the round trip.
        var both = (Prerequisite)JSONParser.parseObject(new SomePrerequisites(new Prerequisite[] { normal, hard }, 2).ToJSON());
        Assert.False(normal.isMet() || ev.isMet() || new MissionPrerequisite("NoSuchMission").isMet());

        // Progress at (1, 2) completes the mission at index 1 of zone 1, which meets
        // "Zone1Mission2"; event progress at (0, 1) meets the event's first mission.
        missions.GetProgress("World", DifficultyTier.NORMAL).Update(1, 2);
        missions.GetProgress("DailyEvent3", DifficultyTier.NORMAL).Update(0, 1);
        Assert.True(normal.isMet() && ev.isMet() && new AllPrerequisites(normal, ev).isMet());
        // Normal progress meets neither the HARD prerequisite nor the combined one that includes
        // it.
        Assert.False(hard.isMet() || both.isMet());
        missions.GetProgress("World", DifficultyTier.HARD).Update(1, 2);
        Assert.True(hard.isMet() && both.isMet());
    }
}
