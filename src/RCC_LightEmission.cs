using UnityEngine;

/// <summary>
/// Enables / disables emission material of head and tail lights according to state of lights.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Light/Light Emission")]
public partial class RCC_LightEmission : MonoBehaviour {

    public Renderer lightRenderer;
    public int materialIndex;
    public bool noTexture;
    Light sharedLight;

    void Start() {

        sharedLight = GetComponent<Light>();        //  Getting shared light component.

        // Reading materials makes per-renderer copies, so the keyword and colours affect only this
        // renderer, not the shared material.
        Material lightRendererMaterial = lightRenderer.materials[materialIndex];      //  Getting material from renderer.
        lightRendererMaterial.EnableKeyword("_EMISSION");       //  Enabling emission property of the material.

    }

    void Update() {

        //  If shared light is off, disbale emission material of the renderer.
        if (!sharedLight.enabled) {

            // Emission is set to black while the light is off; brake and reverse lamps glow red
            // scaled by intensity, other lamps white.
            lightRenderer.materials[materialIndex].SetColor("_EmissionColor", Color.white * 0f);

            return;

        }

        //  If handling Headlight / Taillight, set it normally.
        if (!noTexture) {

            lightRenderer.materials[materialIndex].SetColor("_EmissionColor", Color.white * sharedLight.intensity);

        } else {        //  If handling Brakelight / Reverselight, set it according to their texture, for example red.

            lightRenderer.materials[materialIndex].SetColor("_EmissionColor", Color.red * sharedLight.intensity);

        }

    }

}
