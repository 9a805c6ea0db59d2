/*
 * When the level is prepared, counts down from countFrom to 1. Each number is written to the text,
 * the "Show" trigger fires, OnCountedDown gets the number, and the coroutine waits interval. With
 * countFrom 3 it shows 3, 2, 1 and ends after the third wait, without showing zero. A countFrom of
 * 0 or less shows nothing.
 */
using System.Collections;
using BravoVio.DuneRacer.Levels;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BravoVio.DuneRacer.Output
{
    public class CountDownDisplay : MonoBehaviour
    {
        [SerializeField]
        private float interval;
        [SerializeField]
        private int countFrom = 3;
        [SerializeField]
        private Text text;
        [SerializeField]
        private Animator animator;
        [SerializeField]
        private LevelPrepareController levelPrepareController;
        
        /// <summary>
        /// Raised once per number, before that number's wait begins.
        /// </summary>
        public UnityAction<int> OnCountedDown;

        private void OnEnable()
        {
            levelPrepareController.OnLevelPrepared += ProcessLevelPrepared;
        }

        private void OnDisable()
        {
            if (levelPrepareController != null)
            {
                levelPrepareController.OnLevelPrepared -= ProcessLevelPrepared;
            }
        }

        private void ProcessLevelPrepared()
        {
            StartCoroutine(CountDown());
        }
        
        private IEnumerator CountDown()
        {
            for (int i = countFrom; i > 0; i--)
            {
                text.text = i.ToString();
                animator.SetTrigger("Show");
                // The delegate is null while nothing is subscribed.
                if (OnCountedDown != null)
                {
                    OnCountedDown(i);
                }
                yield return new WaitForSeconds(interval);
            }
        }
    }
}
