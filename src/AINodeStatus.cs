/// <summary>
/// The three results an AI node can report: success, failure or ongoing.
/// </summary>
public enum AINodeStatus
{
	SUCCESS, FAILURE, ONGOING
}
