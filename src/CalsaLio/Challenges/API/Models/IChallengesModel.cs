/*
 * Challenge contract in which ActiveChallenge and IsChallengeActive describe a single current
 * challenge. Start takes an ID, while Complete, Fail and Cancel take none and so act on that
 * current challenge. Completion status and challenge data are looked up by ID.
 */
using System.Collections.Generic;

namespace CalsaLio.Challenges.API.Models
{
    public interface IChallengesModel
    {
        bool IsEnabled { get; }
        bool CanBeShown { get; }
        int AllChallengesCount { get; }
        int CompletedChallengesCount { get; }
        bool IsChallengeActive { get; }
        ChallengeData ActiveChallenge { get; }

        void Init();

        void Start(string challengeId);

        void Complete();

        void Fail();

        void Cancel();

        bool IsCompleted(string challengeId);

        List<string> GetChallengesIds();

        ChallengeData GetChallenge(string challengeId);
    }
}
