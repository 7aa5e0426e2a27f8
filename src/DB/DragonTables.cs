/*
 * Stores the player's dragons and artifacts from server rows, each keyed by uid, and a newer row
 * replaces the whole earlier record. A dragon keeps its skill bars and a star level per skill
 * group. An artifact records which dragon wears it, one skill group and the extra levels it gives.
 * GetExtarLevel joins the two by scanning every artifact for a matching dragon uid and group.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
    /// <summary>
    /// The skill ids in each skill bar ("attack", "defend"...); 0 is an empty slot.
    /// </summary>
    public class DragonSkills
    {
        /// <summary>
        /// Bar names are the keys of the row's skills object. A bar the server did not send gives
        /// null from GetSkillBar, not an empty list.
        /// </summary>
        public Dictionary<string, List<int>> bars = new Dictionary<string, List<int>>();

        public List<int> GetSkillBar(string type)
        {
            List<int> bar;
            return bars.TryGetValue(type, out bar) ? bar : null;
        }
    }

    public class DragonData
    {
        public long Uid;
        public int tendency;
        public int Level;
        public DragonSkills Skills = new DragonSkills();
        public Dictionary<int, int> stars = new Dictionary<int, int>();

        public int GetSkillGroupStarLevel(int skillGroupId)
        {
            int star;
            // A skill group with no star entry reads as 0.
            return stars.TryGetValue(skillGroupId, out star) ? star : 0;
        }
    }

    public class DB_Dragon
    {
        private Dictionary<long, DragonData> _datas = new Dictionary<long, DragonData>();

        /// <summary>
        /// Each row ({uid, tendency, level, skills: {bar: [ids]}, stars: {group: star}}) replaces
        /// the dragon of that uid.
        /// </summary>
        public void Update(ArrayList data)
        {
            foreach (Hashtable row in data)
            {
                DragonData dragon = new DragonData();
                dragon.Uid = Convert.ToInt64(row["uid"]);
                dragon.tendency = Convert.ToInt32(row["tendency"]);
                dragon.Level = Convert.ToInt32(row["level"]);
                // A row without a skills or stars object gets an empty one, leaving the dragon
                // with no bars or stars instead of failing. Each bar value must still be an array
                // and each bar key a string, because of the casts below.
                Hashtable skills = row["skills"] as Hashtable ?? new Hashtable();
                foreach (DictionaryEntry bar in skills)
                {
                    List<int> ids = new List<int>();
                    foreach (object id in (ArrayList)bar.Value)
                        ids.Add(Convert.ToInt32(id));
                    dragon.Skills.bars[(string)bar.Key] = ids;
                }
                Hashtable stars = row["stars"] as Hashtable ?? new Hashtable();
                foreach (DictionaryEntry star in stars)
                    dragon.stars[Convert.ToInt32(star.Key)] = Convert.ToInt32(star.Value);
                // The dragon is rebuilt for each row, so bars and stars missing from the new row
                // are dropped, not kept from before.
                _datas[dragon.Uid] = dragon;
            }
        }

        public DragonData Get(long uid)
        {
            DragonData data;
            return _datas.TryGetValue(uid, out data) ? data : null;
        }
    }

    public class ArtifactData
    {
        public long uid;
        public long dragonUid;
        public int skillGroup;
        public int extraLevel;
    }

    public class DB_Artifact
    {
        private Dictionary<long, ArtifactData> _datas = new Dictionary<long, ArtifactData>();

        /// <summary>
        /// Each row ({uid, dragon_uid, skill_group, extra_level}) replaces the artifact of that uid.
        /// </summary>
        public void Update(ArrayList data)
        {
            foreach (Hashtable row in data)
            {
                ArtifactData artifact = new ArtifactData();
                artifact.uid = Convert.ToInt64(row["uid"]);
                artifact.dragonUid = Convert.ToInt64(row["dragon_uid"]);
                artifact.skillGroup = Convert.ToInt32(row["skill_group"]);
                artifact.extraLevel = Convert.ToInt32(row["extra_level"]);
                _datas[artifact.uid] = artifact;
            }
        }

        /// <summary>
        /// The extra skill levels that the artifacts worn by the dragon give to the skill group.
        /// </summary>
        public int GetExtarLevel(long dragonUid, int skillGroupId)
        {
            int level = 0;
            // Scans every stored artifact. For example, two artifacts on dragon 7 for group 3 with
            // extra levels 1 and 2, plus one for group 4, give 3 for (7, 3).
            foreach (ArtifactData artifact in _datas.Values)
            {
                if (artifact.dragonUid == dragonUid && artifact.skillGroup == skillGroupId)
                    level += artifact.extraLevel;
            }
            return level;
        }
    }
}
