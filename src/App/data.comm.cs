/*
 * Two field-only holders with no methods: one groups identifiers, text, a flag, integer values and
 * a timestamp, and the other groups eleven sprite references.
 */
using System;

namespace App
{
    class LevelRecord
    {
        public int id;
        public int job_id;
        public int idx;
        /// <summary>
        /// Unlike the other numbers, eval is a long.
        /// </summary>
        public long eval;
        public string name;
        public string body;
        public bool fav;
        public int rank;
        public int level;
        public int elem;
        public int screw;
        public int power;
        public int special;
        public int status;
        public int point;
        public DateTime datetime;
    }

    class ResultPanel
    {
        /// <summary>
        /// Sprite fields start as null, since this class creates none itself.
        /// </summary>
        public Engine.Sprite win;
        public Engine.Sprite spName;
        public Engine.Sprite spRank;
        public Engine.Sprite Decoration1;
        public Engine.Sprite spMsg;
        public Engine.Sprite Decoration2;
        public Engine.Sprite Decoration3;
        public Engine.Sprite Decoration4;
        public Engine.Sprite Decoration5;
        public Engine.Sprite Decoration6;
        public Engine.Sprite Decoration7;
    }
}
