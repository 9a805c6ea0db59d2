using System.Collections.Generic;
using System.Linq;
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Parts;
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Segments;
using BravoVio.DuneRacer.Paths.Data.Parts;
using BravoVio.DuneRacer.Paths.Parts;
using BravoVio.DuneRacer.Paths.Parts.Initializers;
using BravoVio.DuneRacer.Saves;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths
{
    /// <summary>
    /// Makes every part of the track: plain lines from their line configs, and random hills,
    /// jumping ramps and loops chosen by weight and kept apart by their groups. Each random part is
    /// stored for its level, so a replayed or reloaded level gets the same track.
    /// </summary>
    public class PartProvider
    {
        #region Private Fields

        private readonly LineConfig idleLine;
        private readonly LineConfig startLine;
        private readonly LineConfig finishLine;
        private readonly LineConfig horizontalJoin;
        private readonly LineConfig continueLine;
        private readonly HillConfig[] hills;
        private readonly JumpingRampConfig[] jumpingRamps;
        private readonly LoopConfig[] loops;
        private readonly LineInitializer lineInitializer;
        private readonly HillInitializer hillInitializer;
        private readonly JumpingRampInitializer jumpingRampInitializer;
        private readonly LoopInitializer loopInitializer;
        private readonly PathLevelController pathLevelController;
        private readonly LevelPathStorage levelPathStorage;

        /// <summary>
        /// Hills, then jumping ramps, then loops; a stored part names its config by this index,
        /// and -1 stands for a join line.
        /// </summary>
        private readonly IExtendedPartConfig<PartData>[] configs;
        private readonly Dictionary<int, int> groupCounts = new Dictionary<int, int>();
        private readonly Dictionary<int, int> groupLastIndices = new Dictionary<int, int>();
        /// <summary>
        /// The number of random parts made since the level start.
        /// </summary>
        private int partIndex;

        #endregion

        public PartProvider(LineConfig idleLine, LineConfig startLine, LineConfig finishLine, LineConfig horizontalJoin, LineConfig continueLine,
            HillConfig[] hills, JumpingRampConfig[] jumpingRamps, LoopConfig[] loops,
            LineInitializer lineInitializer, HillInitializer hillInitializer, JumpingRampInitializer jumpingRampInitializer, LoopInitializer loopInitializer,
            PathLevelController pathLevelController, LevelPathStorage levelPathStorage)
        {
            this.idleLine = idleLine;
            this.startLine = startLine;
            this.finishLine = finishLine;
            this.horizontalJoin = horizontalJoin;
            this.continueLine = continueLine;
            this.hills = hills;
            this.jumpingRamps = jumpingRamps;
            this.loops = loops;
            this.lineInitializer = lineInitializer;
            this.hillInitializer = hillInitializer;
            this.jumpingRampInitializer = jumpingRampInitializer;
            this.loopInitializer = loopInitializer;
            this.pathLevelController = pathLevelController;
            this.levelPathStorage = levelPathStorage;
            configs = hills.Concat<IExtendedPartConfig<PartData>>(jumpingRamps).Concat(loops).ToArray();
        }

        public Part CreateIdleLine(Vector3 start)
        {
            return lineInitializer.Create(start, idleLine.GetRandom());
        }

        /// <summary>
        /// A start line begins a level, so the random parts are counted from the first again.
        /// </summary>
        public Part CreateStartLine(Vector3 start)
        {
            partIndex = 0;
            groupCounts.Clear();
            groupLastIndices.Clear();
            return lineInitializer.Create(start, startLine.GetRandom());
        }

        public Part CreateFinishLine(Vector3 start)
        {
            return lineInitializer.Create(start, finishLine.GetRandom());
        }

        public Part CreateHorizontalJoin(Vector3 start)
        {
            return lineInitializer.Create(start, horizontalJoin.GetRandom());
        }

        public Part CreateContinueLine(Vector3 start)
        {
            return lineInitializer.Create(start, continueLine.GetRandom());
        }

        public Part CreateContinueLineBefore(Vector3 end)
        {
            var data = continueLine.GetRandom();
            return lineInitializer.Create(end + Vector3.left * data.Length, data);
        }

        /// <summary>
        /// Rebuilds the level's next stored part, or chooses, makes and stores a new one. Either
        /// way it counts for its group, so the parts after the stored ones keep the same rules.
        /// </summary>
        public Part CreateRandomPart(Vector3 start)
        {
            int level = pathLevelController.Level;
            StoredPartData stored = levelPathStorage.GetStoredPartData(level, partIndex);
            int index = stored != null ? stored.ConfigIndex : ChooseConfig(level, pathLevelController.GetLevelProgress(start.x));
            Part part = Build(index, stored, start, level);

            var group = index >= 0 ? configs[index].GroupConfig : null;
            if (group != null)
            {
                groupCounts[group.Group] = GetCount(group.Group) + 1;
                groupLastIndices[group.Group] = partIndex;
            }
            partIndex++;
            return part;
        }

        /// <summary>
        /// Picks among the allowed configs with chances in proportion to their probability; -1
        /// when none is allowed or likely.
        /// </summary>
        private int ChooseConfig(float level, float progress)
        {
            var weights = new float[configs.Length];
            float total = 0;
            for (int i = 0; i < configs.Length; i++)
            {
                weights[i] = IsAllowed(configs[i]) ? configs[i].GetProbability(level, progress) : 0;
                total += weights[i];
            }

            // The last allowed config also takes a roll left over by rounding.
            float roll = Random.value * total;
            int chosen = -1;
            for (int i = 0; i < configs.Length; i++)
            {
                if (weights[i] > 0)
                {
                    chosen = i;
                    roll -= weights[i];
                    if (roll <= 0)
                    {
                        break;
                    }
                }
            }
            return chosen;
        }

        /// <summary>
        /// A group waits Interval parts after its last part and stops at MaxCount parts a level.
        /// </summary>
        private bool IsAllowed(IExtendedPartConfig<PartData> config)
        {
            var group = config.GroupConfig;
            int last;
            bool tooSoon = groupLastIndices.TryGetValue(group.Group, out last) && partIndex - last < group.Interval;
            return !tooSoon && GetCount(group.Group) < group.MaxCount;
        }

        private int GetCount(int group)
        {
            int count;
            return groupCounts.TryGetValue(group, out count) ? count : 0;
        }

        private Part Build(int index, StoredPartData stored, Vector3 start, int level)
        {
            if (index < 0)
            {
                return Build(lineInitializer, horizontalJoin, index, stored, start, level);
            }
            if (index < hills.Length)
            {
                return Build(hillInitializer, hills[index], index, stored, start, level);
            }
            if (index < hills.Length + jumpingRamps.Length)
            {
                return Build(jumpingRampInitializer, jumpingRamps[index - hills.Length], index, stored, start, level);
            }
            return Build(loopInitializer, loops[index - hills.Length - jumpingRamps.Length], index, stored, start, level);
        }

        private Part Build<TData>(IPartInitializer<TData> initializer, IPartConfig<TData> config, int index, StoredPartData stored, Vector3 start, int level) where TData : PartData
        {
            TData data;
            if (stored != null)
            {
                data = JsonUtility.FromJson<TData>(stored.Json);
            }
            else
            {
                data = config.GetRandom();
                levelPathStorage.StorePartData(level, new StoredPartData { ConfigIndex = index, Json = JsonUtility.ToJson(data) });
            }
            return initializer.Create(start, data);
        }
    }
}
