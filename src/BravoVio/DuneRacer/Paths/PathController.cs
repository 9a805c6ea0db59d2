/*
 * Builds and maintains a path made of parts laid left to right in x, keeping it ahead of the
 * player and trimming it behind. Start lays an idle line and a start line. A coroutine then takes
 * turns appending one part, when the last part starts within visibleOffset ahead of the player,
 * and dropping the first part, once it ends more than visibleOffset behind. Which part is appended
 * depends on PathLevelController: random parts until the level length is covered, then one finish
 * line, then idle lines until StartNextLevel. Parts leaving the list return their activators,
 * deactivators and segments to the pools, and meshController follows the list order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BravoVio.DuneRacer.Extensions;
using BravoVio.DuneRacer.Maths;
using BravoVio.DuneRacer.Paths.Activators.External;
using BravoVio.DuneRacer.Paths.Parts;
using BravoVio.DuneRacer.Paths.Segments;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths
{
    public class PathController : MonoBehaviour
    {
        [Header("Settings")]
        [SerializeField]
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        private Vector3 startPosition;

        /// <summary>
        /// Distance in x, both ahead of and behind the player, that CanAddNewPart and CanRemovePart
        /// measure against.
        /// </summary>
        [SerializeField]
        private float visibleOffset;
        /// <summary>
        /// Seconds for one full add-and-remove cycle of UpdatePath; each of its two waits lasts
        /// half of it.
        /// </summary>
        [SerializeField]
        private float cleanUpInterval;
        /// <summary>
        /// When set, each random part is followed by a horizontal join part.
        /// </summary>
        [SerializeField]
        private bool addJoins;

        [Header("Dependencies")]
        [SerializeField]
        private Transform playerTransform;
        [SerializeField]
        private PartProviderWrapper partProviderWrapper;
        [SerializeField]
        private SegmentPoolWrapper segmentPoolWrapper;
        [SerializeField]
        private ExternalActivatorPoolWrapper activatorPoolWrapper;
        [SerializeField]
        private ExternalDeactivatorPoolWrapper deactivatorPoolWrapper;
        [SerializeField]
        private Gameplay.Level.MeshController meshController;
        [SerializeField]
        private PathLevelController pathLevelController;
        [SerializeField]
        private Activators.Activator levelStartActivator;
        [SerializeField]
        private Configs.Gameplay.Paths.Probability.CurrencyProbabilityConfig currencyProbabilityConfig;

        /// <summary>
        /// Parts in increasing x; each new part is created at an end of its neighbour, and
        /// GetPartIndexForPosition relies on this order.
        /// </summary>
        private List<Part> parts;
        /// <summary>
        /// A single WaitForSeconds made in Awake and yielded on every wait, so the loop creates no
        /// new wait objects.
        /// </summary>
        private WaitForSeconds cleanUpEnumerator;
        /// <summary>
        /// Index found by the last lookup and the starting point of the next one; it may point past
        /// the list after removals, so it is clamped before use.
        /// </summary>
        private int prevIndex;
        /// <summary>
        /// Shared query range, overwritten before each lookup by InitRange or RebuildForStart.
        /// </summary>
        private FloatRange range;
        /// <summary>
        /// Set once the current level's finish line is appended, so later level-end appends add
        /// idle lines; StartNextLevel clears it.
        /// </summary>
        private bool idle;
        


        /// <summary>
        /// Indexing throws if the list is empty.
        /// </summary>
        public Part FirstPart => parts[0];
        
        

        private void Awake()
        {
            parts = new List<Part>();
            cleanUpEnumerator = new WaitForSeconds(cleanUpInterval / 2f);
            range = new FloatRange();
        }

        private void Start()
        {
            currencyProbabilityConfig.Init();
            
            // InitPath must run before the coroutine starts, since CanAddNewPart reads the last
            // part.
            InitPath();
            StartCoroutine(UpdatePath());
        }

        private void OnDestroy()
        {
            currencyProbabilityConfig.Reset();
        }

        private IEnumerator UpdatePath()
        {
            // Waits one frame before the first check.
            yield return null;
            while (true)
            {
                // Each cycle adds at most one part and removes at most one.
                TryAddNewPart();
                yield return cleanUpEnumerator;
                TryRemoveOldPart();
                yield return cleanUpEnumerator;
            }
        }

        private void TryAddNewPart()
        {
            if (CanAddNewPart())
            {
                AppendPath();
            }
        }

        private bool CanAddNewPart()
        {
            // With visibleOffset 50 and the player at x 100, a last part starting at 140 gives 40
            // < 50, so another part is added. Last() throws on an empty list.
            return parts.Last().Start.x - playerTransform.position.x < visibleOffset;
        }

        private void TryRemoveOldPart()
        {
            // The first part is removed only once it lies far enough behind the player, so the
            // list empties only when every part is behind.
            if (parts.Count > 0)
            {
                Part first = parts[0];
                if (CanRemovePart(first))
                {
                    // Pooled items go back before the part leaves the list.
                    activatorPoolWrapper.Item.Return(first.Activators);
                    deactivatorPoolWrapper.Item.Return(first.Deactivators);
                    segmentPoolWrapper.Item.Return(first.Segments);
                    parts.RemoveAt(0);
                }
            }
        }

        private bool CanRemovePart(Part part)
        {
            // With visibleOffset 50 and the player at x 200, a part ending at 140 gives 60 > 50
            // and is removed.
            return playerTransform.position.x - part.End.x > visibleOffset;
        }

        private void InitPath()
        {
            // Idle line at startPosition, then the start line from its end; the level starts at
            // the start line's end without raising the level number.
            Part firstPart = partProviderWrapper.Item.CreateIdleLine(startPosition);
            Append(firstPart);

            Part line = partProviderWrapper.Item.CreateStartLine(firstPart.End);
            Append(line);
            levelStartActivator.transform.position = line.End;

            pathLevelController.StartNextLevel(line.End.x, false);
        }

        private void AppendPath()
        {
            // New parts always continue from the end of the last part.
            Vector3 lastPosition = parts.Last().End;
            // Past the level length, the first append is the finish line and later ones are idle
            // lines.
            if (pathLevelController.CanStartNewLevel(lastPosition.x))
            {
                if (!idle)
                {
                    Part finishPart = partProviderWrapper.Item.CreateFinishLine(lastPosition);
                    Append(finishPart);
                    idle = true;
                }
                else
                {
                    Part idlePart = partProviderWrapper.Item.CreateIdleLine(lastPosition);
                    Append(idlePart);
                }
            }
            else
            {
                // Random part, optionally followed by a horizontal join that starts at its end.
                Part part = partProviderWrapper.Item.CreateRandomPart(lastPosition);
                Append(part);
                if (addJoins)
                {
                    Part joinPart = partProviderWrapper.Item.CreateHorizontalJoin(part.End);
                    Append(joinPart);
                }
            }
        }

        public Segment GetSegmentFor(float x)
        {
            // Returns null when no part covers x; otherwise the matching part picks its lowest
            // segment over x ± Epsilon.
            InitRange(x);
            int index = GetPartIndexForPosition(range);
            if (index >= 0)
            {
                return parts[index].GetLowestSegment(range);
            }

            return null;
        }

        public void RebuildForContinue(float x)
        {
            // Drops every part before the one containing x, then puts a continue line in front of
            // what remains. With the player in part 2, parts 0 and 1 return their pooled items and
            // RemoveRange(0, 2) drops them. If x is in part 0 or in no part, nothing is dropped.
            InitRange(x);
            int index = GetPartIndexForPosition(range);
            if (index > 0)
            {
                for (int i = 0; i < index; i++)
                {
                    Part part = parts[i];
                    activatorPoolWrapper.Item.Return(part.Activators);
                    deactivatorPoolWrapper.Item.Return(part.Deactivators);
                    segmentPoolWrapper.Item.Return(part.Segments);
                }
                parts.RemoveRange(0, index);
            }

            if (parts.Count > 0)
            {
                // Inserting at the front goes through Insert, which rebuilds the whole mesh.
                Part part = partProviderWrapper.Item.CreateContinueLineBefore(parts.First().Start);
                Insert(0, part);
            }
            else
            {
                // With no parts left, the continue line starts at startPosition.
                Part part = partProviderWrapper.Item.CreateContinueLine(startPosition);
                Append(part);
            }

            // Vector3.left * 100 places the activator at (-100, 0, 0).
            levelStartActivator.transform.position = Vector3.left * 100;
        }

        /// <summary>
        /// Walks from the cached prevIndex: back while the part starts after the range, then
        /// forward while it ends before it, giving -1 if the walk runs off either end. With parts
        /// spanning 0-10, 10-20 and 20-30, prevIndex 0 and x 25, the walk passes parts 0 and 1 and
        /// returns 2. A later query near 25 then starts at 2 and stops at once.
        /// </summary>
        private int GetPartIndexForPosition(FloatRange xRange)
        {
            if (parts.Count > 0)
            {
                // Clamping keeps the cached index inside the list after parts were removed.
                prevIndex = Mathf.Min(prevIndex, parts.Count - 1);
                prevIndex = Mathf.Max(prevIndex, 0);

                Part part = parts[prevIndex];
                while (part.Start.x > xRange.Max)
                {
                    if (prevIndex <= 0)
                    {
                        return -1;
                    }
                    prevIndex--;
                    part = parts[prevIndex];
                }
                while (part.End.x < xRange.Min)
                {
                    if (prevIndex >= parts.Count - 1)
                    {
                        return -1;
                    }
                    prevIndex++;
                    part = parts[prevIndex];
                }
                return prevIndex;
            }
            return -1;
        }

        private void InitRange(float x)
        {
            // Widens x into a small range that GetPartIndexForPosition and GetLowestSegment then
            // read.
            range.Min = x - MathUtils.Epsilon;
            range.Max = x + MathUtils.Epsilon;
        }

        private void Append(Part part)
        {
            // List and mesh are appended together, so the mesh stays in list order.
            parts.Add(part);
            meshController.Append(part);
        }

        private void Insert(int index, Part part)
        {
            // The mesh is only ever built by appending, so an insert clears it and appends every
            // part again in the new order.
            meshController.Clear();
            parts.Insert(index, part);
            for (int i = 0; i < parts.Count; i++)
            {
                Part p = parts[i];
                meshController.Append(p);
            }
        }

        public void StartNextLevel(bool increaseLevel)
        {
            // Keeps the parts up to and including the player's part and drops the rest, so the new
            // level begins after them.
            RebuildForStart(playerTransform.position);
            // Falls back to startPosition when no parts remain.
            Vector3 lastPosition = parts.Count > 0 ? parts.Last().End : startPosition;
            Part firstPart = partProviderWrapper.Item.CreateIdleLine(lastPosition);
            Append(firstPart);

            Part line = partProviderWrapper.Item.CreateStartLine(firstPart.End);
            Append(line);
            levelStartActivator.transform.position = line.End;

            // Raises and saves the level only when increaseLevel is set.
            pathLevelController.StartNextLevel(line.End.x, increaseLevel);
            
            // Clearing idle lets the new level end with its own finish line.
            idle = false;
        }

        /// <summary>
        /// With five parts and the player in part 2, index becomes 3, parts 3 and 4 return their
        /// pooled items, and RemoveRange(3, 2) drops them. If no part contains the player's x,
        /// nothing is removed. The mesh is rebuilt in every case.
        /// </summary>
        private void RebuildForStart(Vector3 position)
        {
            range.Min = position.x - MathUtils.Epsilon;
            range.Max = position.x + MathUtils.Epsilon;
            int index = GetPartIndexForPosition(range);
            if (index >= 0)
            {
                index++;
                for (int i = index; i < parts.Count; i++)
                {
                    Part part = parts[i];
                    activatorPoolWrapper.Item.Return(part.Activators);
                    deactivatorPoolWrapper.Item.Return(part.Deactivators);
                    segmentPoolWrapper.Item.Return(part.Segments);
                }
                parts.RemoveRange(index, parts.Count - index);
            }
            RebuildMesh();
        }

        private void RebuildMesh()
        {
            meshController.Clear();
            for (int i = 0; i < parts.Count; i++)
            {
                Part p = parts[i];
                meshController.Append(p);
            }
        }
    }
}
