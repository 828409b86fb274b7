/*
 * Objects that can write themselves out as a SimpleJSON node.
 */
using SimpleJSON;

public interface ISerializable
{
	JSONNode ToJSON();
}
