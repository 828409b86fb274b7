/*
 * Spawns one test chest and its effect from three prefab pairs, each method reachable from the
 * component's context menu in the editor. Every spawn first removes the previous pair, so at most
 * one chest and one effect exist at a time.
 */
using UnityEngine;

public class SpawnChest : MonoBehaviour {
    public GameObject basicChest;
    public GameObject basicEffect;
    public GameObject rareChest;
    public GameObject rareEffect;
    public GameObject epicChest;
    public GameObject epicEffect;
    GameObject chest;
    GameObject chestEffect;

    [ContextMenu("BasicChest")]
    public void SpawnBasicChest() {
        RemoveOld();
        // The chest sits at the world origin turned 180 degrees about Y, and its effect goes one
        // unit above, tilted 90 degrees about X.
        chest = Instantiate(basicChest, Vector3.zero, Quaternion.identity) as GameObject;
        chest.transform.Rotate(0, 180, 0);
        chestEffect = Instantiate(basicEffect, Vector3.up, Quaternion.identity) as GameObject;
        chestEffect.transform.Rotate(90, 0, 0);
    }

    [ContextMenu("RareChest")]
    public void SpawnRareChest() {
        RemoveOld();
        chest = Instantiate(rareChest, Vector3.zero, Quaternion.identity) as GameObject;
        chest.transform.Rotate(0, 180, 0);
        chestEffect = Instantiate(rareEffect, Vector3.up, Quaternion.identity) as GameObject;
        chestEffect.transform.Rotate(90, 0, 0);
    }

    [ContextMenu("EpicChest")]
    public void SpawnEpicChest() {
        RemoveOld();
        chest = Instantiate(epicChest, Vector3.zero, Quaternion.identity) as GameObject;
        chest.transform.Rotate(0, 180, 0);
        chestEffect = Instantiate(epicEffect, Vector3.up, Quaternion.identity) as GameObject;
        chestEffect.transform.Rotate(90, 0, 0);
    }

    void RemoveOld()
    {
        // The null checks let the first spawn, or a spawn after the objects were destroyed
        // elsewhere, go ahead.
        if(chest != null) Destroy(chest);
        if(chestEffect != null) Destroy(chestEffect);
    }
}
