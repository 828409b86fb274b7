/*
 * Hero form of the animated representation: spawning creates the game object and then the hero
 * info window, and status effects draw at unit scale.
 */
using UnityEngine;

public class AnimatedHeroRepresentation : AnimatedRepresentation
{
    public AnimatedHeroRepresentation(string prefabName, Vector3 position) : base(prefabName, position)
    {
    }

    protected override void Spawn()
    {
        SpawnGo();
        SpawnInfoWindow("Prefabs/Battle/UI/HeroInfo");
    }

    public override Vector3 GetStatusEffectScale()
    {
        return Vector3.one;
    }
}
