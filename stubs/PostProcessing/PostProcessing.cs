// Stand-in for Post Processing Stack v1 (UnityEngine.PostProcessing): the behaviour and the profile's models as state.
namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// Applies no effects, unlike Post Processing v1, which renders its profile's.
    /// </summary>
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    public class PostProcessingProfile : ScriptableObject
    {
        public ColorGradingModel colorGrading = new ColorGradingModel();
        public BloomModel bloom = new BloomModel();
    }

    public abstract class PostProcessingModel
    {
        public bool enabled;
    }

    public class ColorGradingModel : PostProcessingModel
    {
        public struct BasicSettings { public float postExposure; }
        public struct Settings { public BasicSettings basic; }

        public Settings settings;
    }

    public class BloomModel : PostProcessingModel { }
}
