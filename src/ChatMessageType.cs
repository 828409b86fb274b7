/// <summary>
/// The four kinds of chat message, numbered 0 to 3 in declaration order.
/// </summary>
public enum ChatMessageType
{
	GENERAL, GROUP, FRIEND, MISSION
}
