/// <summary>
/// An element that can be started against a battle.
/// </summary>
public interface IActionQElement
{
	void Start(Battle battle);
}
