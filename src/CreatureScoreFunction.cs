/// <summary>
/// Maps a creature to a float score.
/// </summary>
public delegate float CreatureScoreFunction(Creature creature);
