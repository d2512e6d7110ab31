/*
 * Tutorial version of the runner randomizer: it places six scripted obstacle groups at fixed
 * section counts and a single default ObstacleInfo in every other section. It never spawns bonuses
 * or honey drops. Scripted groups are served strictly in order by comparing the inherited
 * _sectionCount against the next pending section number.
 */
using System.Collections.Generic;

public class TutorialRunnerRandomizer : RunnerRandomizer {

    /// <summary>
    /// Each entry is the group of obstacles placed together in one section; their Line values are
    /// -1, 0 or 1.
    /// </summary>
    private List < ObstacleInfo > [] tutorObstacles;
    /// <summary>
    /// Index of the next scripted group; it starts at 0 and only moves forward.
    /// </summary>
    private int                      tutorObstacleIndex;
    private int[]                    obstacleIndexes;

    public TutorialRunnerRandomizer() {
        this.tutorObstacles = new List<ObstacleInfo>[] {
        new List < ObstacleInfo > () {
            new ObstacleInfo {
            Line = - 1, Size = 2, Type = Enumerators.SectionObstacleType.Roots
        }
        },
        new List < ObstacleInfo > () {
            new ObstacleInfo {
            Line = 1, Size = 2, Type = Enumerators.SectionObstacleType.Branches
        }
        },
        new List < ObstacleInfo > () {
            new ObstacleInfo {
            Line = 0, Size = 3, Type = Enumerators.SectionObstacleType.Roots
        }
        },
        new List < ObstacleInfo > () {
            new ObstacleInfo {
            Line = - 1, Size = 2, Type = Enumerators.SectionObstacleType.Branches
        }
        },
        new List < ObstacleInfo > () {
            new ObstacleInfo {
            Line = - 1, Size = 1, Type = Enumerators.SectionObstacleType.Jaw
        },
            new ObstacleInfo {
            Line = 0, Size = 1, Type = Enumerators.SectionObstacleType.Jaw
        },
            new ObstacleInfo {
            Line = 1, Size = 1, Type = Enumerators.SectionObstacleType.Jaw
        }
        },
        new List < ObstacleInfo > () {
            new ObstacleInfo {
            Line = - 1, Size = 1, Type = Enumerators.SectionObstacleType.SpiderClown
        },
            new ObstacleInfo {
            Line = 1, Size = 1, Type = Enumerators.SectionObstacleType.SpiderClown
        }
        }
        };

        // Paired by index with tutorObstacles, so group 0 comes at section 12, group 1 at 20, and
        // so on up to group 5 at 48.
        this.obstacleIndexes = new int[] { 12, 20, 28, 36, 44, 48 };
    }

    public override void IncrementParams() {
        base.IncrementParams();
    }

    public override List<ObstacleInfo> GetNextObstaclesInfoList() {
        // Only the group at tutorObstacleIndex is checked, and only on an exact match, which
        // advances the index. Once all six are used, every later call takes the default branch.
        if (this.tutorObstacleIndex < this.obstacleIndexes.Length && this._sectionCount == this.obstacleIndexes[this.tutorObstacleIndex]) {
            return this.tutorObstacles[this.tutorObstacleIndex++];
        } else {
            List<ObstacleInfo> infos = new List<ObstacleInfo>();

            // A default-constructed ObstacleInfo; its field values are whatever ObstacleInfo
            // defines.
            infos.Add(new ObstacleInfo());

            return infos;
        }
    }

    public override Enumerators.BonusType GetBonusType() {
        // Returning None for bonuses and honey drops keeps the tutorial run free of pickups.
        return Enumerators.BonusType.None;
    }

    public override Enumerators.HoneyDropType GetHoneyDropType() {
        return Enumerators.HoneyDropType.None;
    }
}
