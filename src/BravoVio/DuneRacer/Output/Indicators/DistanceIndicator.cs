using BravoVio.DuneRacer.Configs.Store.Items;
using UnityEngine;

namespace BravoVio.DuneRacer.Output.Indicators
{
    /// <summary>
    /// One rival arrow: the distance, the rival's place and its flag, kept at the height of what it
    /// points to.
    /// </summary>
    public class DistanceIndicator : MonoBehaviour
    {
        [Header("Settings")]
        [SerializeField] private string distanceFormat = "{0}m";
        [SerializeField] private string maxDistanceFormat = "{0}m+";
        [SerializeField] private string positionFormat = "#{0}";

        [Header("Dependencies")]
        [SerializeField] private DistanceIndicatorConfig config;
        [SerializeField] private TextMesh distanceText;
        [SerializeField] private TextMesh positionText;
        [SerializeField] private SpriteRenderer flag;

        /// <summary>
        /// Set when the arrow appears, so it starts at the target height instead of sliding there.
        /// </summary>
        private bool snapHeight = true;

        public bool Shown
        {
            get { return this.gameObject.activeSelf; }
            set
            {
                if (value == this.gameObject.activeSelf) return;
                this.gameObject.SetActive(value);
                this.snapHeight = value;
            }
        }

        public void UpdateDistance(int distance, bool isMax)
        {
            this.distanceText.text = string.Format(isMax ? this.maxDistanceFormat : this.distanceFormat, distance);
        }

        public void UpdatePosition(int place)
        {
            this.positionText.text = string.Format(this.positionFormat, place);
        }

        public void SetFlag(SkinItemConfig skin)
        {
            this.flag.sprite = skin.SkinSprite;
            this.flag.color = skin.SkinColor.Default;
        }

        /// <summary>
        /// Moves a TargetFollowSpeed fraction of the way to the world height on each call.
        /// </summary>
        public void UpdateHeight(Vector3 world)
        {
            Vector3 position = this.transform.position;
            position.y = this.snapHeight ? world.y : Mathf.Lerp(position.y, world.y, this.config.TargetFollowSpeed);
            this.transform.position = position;
            this.snapHeight = false;
        }
    }
}
