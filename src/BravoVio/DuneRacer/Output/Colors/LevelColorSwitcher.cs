/*
 * Base for components that recolour something by level. At Start it picks theme Level % theme
 * count and applies it through the subclass's SetColors. On each level start it fades from the
 * previous theme to the new one, in steps of interval over duration. prevThemeIndex links these
 * calls and records the theme last chosen. On destroy, colours go back to the first theme.
 */
using System.Collections;
using BravoVio.DuneRacer.Levels;
using UnityEngine;

namespace BravoVio.DuneRacer.Output.Colors
{
    public abstract class LevelColorSwitcher : MonoBehaviour
    {
        [SerializeField]
        private float duration;
        [SerializeField]
        private float interval = 0.1f;
        [SerializeField]
        private ColorThemeData[] colorThemes;
        [SerializeField]
        private LevelController levelController;
        [SerializeField]
        private LevelBeginController levelBeginController;

        /// <summary>
        /// Built once in Init and reused for every fade step.
        /// </summary>
        private WaitForSeconds intervalEnumeration;
        private int prevThemeIndex;
        
        private void Start()
        {
            Init();
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
            // Coroutines stop first, so a running fade can't overwrite this reset to theme 0.
            SetColors(colorThemes[0]);
        }

        protected virtual void Init()
        {
            intervalEnumeration = new WaitForSeconds(interval);
            // Level 7 with 3 themes gives index 1. An empty colorThemes array makes this modulo
            // throw.
            int index = levelController.Level % colorThemes.Length;
            SetColors(colorThemes[index]);
            prevThemeIndex = index;
        }

        private void OnEnable()
        {
            levelBeginController.OnLevelStarted += ProcessLevelStarted;
        }

        private void OnDisable()
        {
            if (levelBeginController != null)
            {
                levelBeginController.OnLevelStarted -= ProcessLevelStarted;
            }
        }

        private void ProcessLevelStarted()
        {
            ColorThemeData from = colorThemes[prevThemeIndex];
            int nextThemeIndex = levelController.Level % colorThemes.Length;
            
            // Levels that map to the same theme don't fade; with 3 themes, levels 1 and 4 both use
            // index 1.
            if (prevThemeIndex != nextThemeIndex)
            {
                ColorThemeData to = colorThemes[nextThemeIndex];
                prevThemeIndex = nextThemeIndex;
                StartCoroutine(SwitchColor(from, to));
            }
        }

        private IEnumerator SwitchColor(ColorThemeData from, ColorThemeData to)
        {
            float time = 0;
            
            // With duration 0.5 and interval 0.1, t runs about 0, 0.2, 0.4, 0.6, 0.8. A duration
            // of 0 skips the loop and avoids dividing by zero.
            while (time < duration)
            {
                SetColors(ColorThemeData.Lerp(from, to, time / duration));
                time += interval;
                yield return intervalEnumeration;
            }
            
            // The loop's last t is below 1, so this sets the exact target colours.
            SetColors(ColorThemeData.Lerp(from, to, 1));
        }

        protected abstract void SetColors(ColorThemeData colorTheme);
    }
}
