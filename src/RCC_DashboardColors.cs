using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Just changes the color of the dashboard UI's. 
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/UI/Dashboard Colors")]
public partial class RCC_DashboardColors : MonoBehaviour {

    public Image[] huds;
    public Color hudColor;
    public Slider hudColor_R, hudColor_G, hudColor_B;

    /// <summary>
    /// Disabling here stops Update, which would otherwise walk a null or empty huds array.
    /// </summary>
    void Awake() {

        // Disabling the script itself if no HUD is present.
        if (huds == null || huds.Length < 1)
            this.enabled = false;

        //  Getting all color sliders on UI.
        if (hudColor_R && hudColor_G && hudColor_B) {
            hudColor_R.value = hudColor.r;
            hudColor_G.value = hudColor.g;
            hudColor_B.value = hudColor.b;
        }

    }

    /// <summary>
    /// The sliders, when all three are present, override hudColor each frame; every HUD graphic
    /// keeps its own alpha.
    /// </summary>
    void Update() {

        //  Getting all color sliders on UI.
        if (hudColor_R && hudColor_G && hudColor_B)
            hudColor = new Color(hudColor_R.value, hudColor_G.value, hudColor_B.value);

        //  Changing all colors of the UI elements.
        for (int i = 0; i < huds.Length; i++)
            huds[i].color = new Color(hudColor.r, hudColor.g, hudColor.b, huds[i].color.a);

    }

}
