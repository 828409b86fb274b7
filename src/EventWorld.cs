/*
 * A World that differs from its base only in reporting true from IsEventWorld; the constructor
 * passes every argument straight to World.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
 
public class EventWorld : World
{
    public EventWorld(string nameKey, List<string> zones, string backgroundSpriteSheet, string backgroundSprite, string iconSpriteSheet, string iconSprite)
        : base(nameKey, zones, backgroundSpriteSheet, backgroundSprite, iconSpriteSheet, iconSprite)
    {

    }

    public override bool IsEventWorld()
	{
		return true;
	}
}
