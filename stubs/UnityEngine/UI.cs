// Stand-in for the Unity engine's UnityEngine.UI components; they hold their values, nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        private float fillAmountValue = 1f;

        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        /// <summary>How much of the image shows, from 0 to 1.</summary>
        public float fillAmount { get => fillAmountValue; set => fillAmountValue = Mathf.Clamp01(value); }
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = string.Empty;
    }
}
