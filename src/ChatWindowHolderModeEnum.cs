/// <summary>
/// Chat window holding modes; STREAM is the only member.
/// </summary>
public enum ChatWindowHolderModeEnum
{
	STREAM
}
