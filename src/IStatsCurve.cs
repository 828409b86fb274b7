/// <summary>
/// Maps a level to the Stats for that level.
/// </summary>
public interface IStatsCurve
{
	Stats GetStatsAtLevel(int level);
}
