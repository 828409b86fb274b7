/*
 * An empty class passed through isMet calls. It holds no data.
 */
using UnityEngine;

public class PrerequisiteContext
{

}
