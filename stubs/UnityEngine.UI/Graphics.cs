// Stand-in for Unity UI (UnityEngine.UI): the graphic components, as plain state.
namespace UnityEngine.UI
{
    /// <summary>
    /// Only holds a color and draws nothing, unlike Unity's Graphic.
    /// </summary>
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        string m_Text = "";
        public int fontSize = 14;

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1f;
        public Sprite sprite;

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }
}
