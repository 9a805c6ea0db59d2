/*
 * Boosts the player after each perfect landing by overriding the movement controller's force and
 * velocity cap. It holds them for boostDuration, then eases the cap back over boostFadeDuration.
 * The normal values are captured once in Start, so a boost ending writes those captured values
 * back over any later outside change.
 */
using System.Collections;
using UnityEngine;

namespace BravoVio.DuneRacer.Gameplay.Player
{
    using BravoVio.DuneRacer.Configs;

    public class PlayerBooster : MonoBehaviour
    {
        [Header("Settings")]
        [SerializeField] private float boostDuration;

        [SerializeField] private float boostFadeDuration;
        [SerializeField] private float boostForce;
        [SerializeField] private float maxBoostVelocity;

        [Header("Dependencies")]
        [SerializeField] private PlayerLandingController playerLandingController;

        [SerializeField] private PlayerMovementController playerMovementController;

        private float maxMoveVelocity;

        private float moveForce;

        private void Start()
        {
            maxMoveVelocity = playerMovementController.MaxMoveVelocity;
            moveForce = playerMovementController.MoveForce;
        }

        private void OnEnable()
        {
            playerLandingController.OnPerfectLanded += ProcessPerfectLanded;
        }

        private void OnDisable()
        {
            if (playerLandingController != null)
            {
                playerLandingController.OnPerfectLanded -= ProcessPerfectLanded;
            }
        }

        private void ProcessPerfectLanded()
        {
            // Another perfect landing restarts the boost at full strength; stopping first keeps
            // two boosts from writing the controller at once.
            StopAllCoroutines();
            StartCoroutine(Boost());
        }

        private IEnumerator Boost()
        {
            playerMovementController.MoveForce = boostForce;
            playerMovementController.MaxMoveVelocity = maxBoostVelocity;
            yield return new WaitForSeconds(boostDuration);

            var time = 0f;
                
            while (time < boostFadeDuration)
            {
                // Example: boost cap 20, normal cap 10, fade 0.5 s; at 0.25 s the cap is 15. Force
                // stays at boostForce through the whole fade.
                playerMovementController.MaxMoveVelocity = Mathf.Lerp(maxBoostVelocity, maxMoveVelocity, time / boostFadeDuration);
                time += Time.deltaTime;
                yield return null;
            }

            // Set exactly after the loop, since the last lerp step stops short of t = 1.
            playerMovementController.MaxMoveVelocity = maxMoveVelocity;
            playerMovementController.MoveForce = moveForce;
        }
    }
}
