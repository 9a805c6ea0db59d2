using System.Collections;
using UnityEngine;

namespace BravoVio.DuneRacer.Output
{
    /// <summary>
    /// Shakes its transform around its resting place, fading out over the duration, then puts it
    /// back.
    /// </summary>
    public class ItemShaker : MonoBehaviour
    {
        [Header("Settings")]
        [SerializeField] private float duration = 0.3f;
        [SerializeField] private float amplitude = 0.1f;

        private Vector3 origin;
        private bool shaking;

        /// <summary>
        /// The offset is amplitude × strength at first; a new shake restarts from the same resting
        /// place.
        /// </summary>
        public void Shake(float strength)
        {
            if (!this.shaking) this.origin = this.transform.localPosition;
            this.StopAllCoroutines();
            this.StartCoroutine(this.ShakeItem(this.amplitude * strength));
        }

        private IEnumerator ShakeItem(float power)
        {
            this.shaking = true;
            for (float time = 0f; time < this.duration; time += Time.deltaTime)
            {
                float offset = power * (1f - time / this.duration);
                this.transform.localPosition = this.origin + new Vector3(Random.Range(-offset, offset), Random.Range(-offset, offset), 0f);
                yield return null;
            }

            this.StopShaking();
        }

        private void OnDisable()
        {
            this.StopShaking();
        }

        private void StopShaking()
        {
            if (this.shaking) this.transform.localPosition = this.origin;
            this.shaking = false;
        }
    }
}
