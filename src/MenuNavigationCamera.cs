/*
 * Gives this camera its own lighting for each render. It turns fog off and sets ambient light and
 * sky colour to bcolor just before rendering, then restores the saved fog and ambient values
 * afterwards.
 */
using UnityEngine;

public partial class MenuNavigationCamera : MonoBehaviour
{
    public Color bcolor;
    bool revertFogState;
    Color ambientColor;

    void OnPreRender()
    {
        revertFogState = RenderSettings.fog;
        ambientColor = RenderSettings.ambientLight;
        RenderSettings.fog = false;
        RenderSettings.ambientLight = bcolor;
        RenderSettings.ambientSkyColor = bcolor;
    }

    void OnPostRender()
    {
        RenderSettings.fog = revertFogState;
        RenderSettings.ambientLight = ambientColor;
        // The sky colour is restored from the saved ambientLight value, not from its own earlier
        // value.
        RenderSettings.ambientSkyColor = ambientColor;
    }
}
