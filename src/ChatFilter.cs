/// <summary>
/// Chat filter choices; GENERAL is the only member.
/// </summary>
public enum ChatFilter
{
	GENERAL
}
