/*
 * Stores a full set of scene lighting and fog values and copies them into Unity's global
 * RenderSettings or back out of them. WriteToEditor pushes every field, and SyncFromEditor pulls
 * every field, capturing the current scene so it can be reapplied later. OnEnable runs the push
 * when the flag is set, so the scene takes these values whenever the component is enabled.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class LightingScript : MonoBehaviour
{
    /// <summary>
    /// When set, the values from this script replace the RenderSettings each time the component is enabled.
    /// </summary>
    public bool OverwriteAtStart;

    // Skybox material.
    public Material Skybox;

    // Ambient lighting mode.
    public AmbientMode AmbientSource;

    // Sky light color. Used when ambientMode is AmbientMode.Trilight.
    public Color AmbientSkyColor;

    // Equator light color. Used when ambientMode is AmbientMode.Trilight.
    public Color AmbientEquatorColor;

    // Ground light color. Used when ambientMode is AmbientMode.Trilight.
    public Color AmbientGroundColor;

    // Global multiplier for the ambient lighting.
    public float AmbientIntensity;

    // Is fog enabled?
    public bool Fog;

    // Fog mode to use.
    public FogMode FogMode;

    // Distance from the camera where fog starts.
    public float FogStartDistance;

    // Distance from the camera where fog gets 100% applied.
    public float FogEndDistance;

    // The density used for for Exponential fog.
    public float FogDensity;

    // Fog color.
    public Color FogColor;

    void OnEnable()
    {
        if (OverwriteAtStart)
        {
            // Update the RenderSettings with the values from this script.
            WriteToEditor();
        }
    }

    /// <summary>
    /// Replace RenderSettings with the values from this script.
    /// </summary>
    public void WriteToEditor()
    {
        // Every field is written whatever modes are chosen, so a freshly added component with
        // default values sets black ambient colours, zero intensity, zero fog distances and a null
        // skybox.
        RenderSettings.skybox = Skybox;
        RenderSettings.ambientMode = AmbientSource;
        RenderSettings.ambientSkyColor = AmbientSkyColor;
        RenderSettings.ambientEquatorColor = AmbientEquatorColor;
        RenderSettings.ambientGroundColor = AmbientGroundColor;
        RenderSettings.ambientIntensity = AmbientIntensity;
        RenderSettings.fog = Fog;
        // The start and end distances only matter in Linear fog mode and the density only in the
        // exponential modes; all three are stored anyway, so switching modes keeps them.
        RenderSettings.fogMode = FogMode;
        RenderSettings.fogStartDistance = FogStartDistance;
        RenderSettings.fogEndDistance = FogEndDistance;
        RenderSettings.fogDensity = FogDensity;
        RenderSettings.fogColor = FogColor;
    }

    /// <summary>
    /// Replace the values in this script with the current values from RenderSettings.
    /// </summary>
    public void SyncFromEditor()
    {
        // Reads the scene's current settings into this component so they can be saved with it and
        // later reapplied by WriteToEditor.
        Skybox = RenderSettings.skybox;
        AmbientSource = RenderSettings.ambientMode;
        AmbientSkyColor = RenderSettings.ambientSkyColor;
        AmbientEquatorColor = RenderSettings.ambientEquatorColor;
        AmbientGroundColor = RenderSettings.ambientGroundColor;
        AmbientIntensity = RenderSettings.ambientIntensity;
        Fog = RenderSettings.fog;
        FogMode = RenderSettings.fogMode;
        FogStartDistance = RenderSettings.fogStartDistance;
        FogEndDistance = RenderSettings.fogEndDistance;
        FogDensity = RenderSettings.fogDensity;
        FogColor = RenderSettings.fogColor;
    }
}
