// Stand-in for Unity's Post Processing Stack (UnityEngine.PostProcessing): the colour grading's white
// balance temperature that powerupManager reads and writes. Nothing is rendered.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : Behaviour
    {
        public PostProcessingProfile profile = new PostProcessingProfile();
    }

    public class PostProcessingProfile
    {
        public ColorGradingModel colorGrading = new ColorGradingModel();
    }

    public class ColorGradingModel
    {
        public Settings settings { get; set; }

        public struct Settings
        {
            public BasicSettings basic;
        }

        public struct BasicSettings
        {
            public float temperature;
        }
    }
}
