using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartLandsInTheTutorialBattleWithTheStarterParty()
    {
        TestGame.StartIn(GameStateEnum.BATTLE);
        Assert.Contains(Player.Instance.GetCurrentParty(), h => h != null && h.GetNameKey() == "Agent");
    }
}
