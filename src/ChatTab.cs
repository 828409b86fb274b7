/// <summary>
/// The chat tabs; NONE is value 0, so it is the default value.
/// </summary>
public enum ChatTab
{
	NONE, GENERAL, FRIENDS
}
