/*
 * Holds one intake round for a single student kind in one college: the plan, a computed number of
 * applicants, the score range of those admitted and a count of admitted students per student
 * level. SetPlan derives the applicant count from the college level's base, facility effects and
 * how the planned fee compares with the configured fee. SetPub then scales that count, AdmWork
 * draws a score for each applicant and admits the best up to the room left in the plan, and
 * EndWork clears the round but keeps the plan figures. RandPower and RandPress average per-student
 * random values over the admitted students. Each change calls Save(false), and Init and Pack map
 * the fields to a Hashtable under matching keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SchoolMaster.Base;
using SchoolMaster.Conf;


namespace SchoolMaster.Data
{
    /// <summary>
    /// 单项招生数据
    /// </summary>
    public class EnrollData : StorageData
    {
        CollegeData colg;
        public CollegeData Colg { get { return colg; } }


        int kind;
        public int Kind { get { return kind; } }


        // 招生数据
        int level;
        public int Level { get { return level; } }


        int pub_id;
        public int PubID { get { return pub_id; } }


        int plan_fee;
        public int PlanFee { get { return plan_fee; } }

        int plan_count;
        public int PlanCount { get { return plan_count; } }

        int sign_count;
        public int SignCount { get { return sign_count; } }


        /// <summary>
        /// 真正招生数
        /// </summary>
        public int RealCount
        {
            get
            {
                int result = 0;

                // Sums the per-level counts, so it stays zero until AdmWork has admitted anyone,
                // and it drops back to zero after EndWork or Reset.
                foreach (var itm in students)
                {
                    result += itm.Value;
                }

                return result;
            }
        }


        int min_score;
        public int MinScore { get { return min_score; } }

        int max_score;
        public int MaxScore { get { return max_score; } }


        /// <summary>
        /// Keys are level values from StudentLevels; AdmWork seeds every configured level with zero
        /// before counting.
        /// </summary>
        Dictionary<int, int> students;
        /// <summary>
        /// 点数
        /// 学级->人数
        /// </summary>
        public Dictionary<int, int> Students { get { return students; } }


        public EnrollData(SchoolData school, string root, CollegeData colg, int kind)
            : base(school, root)
        {
            this.colg = colg;
            this.kind = kind;

            // Every figure starts at zero until a plan is set or saved values are parsed in Init.
            level = 0;
            pub_id = 0;
            plan_fee = 0;
            plan_count = 0;
            sign_count = 0;
            min_score = 0;
            max_score = 0;

            students = new Dictionary<int, int>();
        }


        /// <summary>
        /// 设定策划
        /// </summary>
        public void SetPlan(int count, int fee)
        {
            plan_fee = fee;
            plan_count = count;

            // The college level is captured at planning time and later picks AdmWork's score
            // tables, so a level change after planning does not affect this round.
            level = colg.Attr.Level.Value;
            var confMgr = ConfManager.Instance;
            var colgConf = confMgr.CollegeItems[colg.Attr.Ident];
            var levelConf = confMgr.CollegeLevels[level];
            var init = confMgr.GetConstInt("MaxSignMulti");

            // 计算教学设施
            EffectType type = (EffectType)(confMgr.StudentKinds[kind].sign_key + 10000);
            float teach = root.GetEffect(colg.Attr.Ident, type) +
                colg.GetEffect(type);

            // 计算基数
            int ori = levelConf.GetSign(kind);

            // 处理计划招生费影响
            float calcfee;
            // A zero fee takes the MaxSignMulti constant as the ratio instead of dividing by zero.
            if (fee == 0)
            {
                calcfee = init;
            }
            else
            {
                // The ratio is configured fee over planned fee, so a fee below the configured one
                // gives a ratio above 1; e.g. 6000 over 4000 gives 1.5.
                calcfee = (float)colgConf.GetFee(kind) / fee;
            }

            // Only the first EnrollSchfees band whose inclusive range holds the ratio adds its
            // sign_ratio.
            foreach (var conf in confMgr.EnrollSchfees)
            {
                if (conf.ratio_dw <= calcfee &&
                    conf.ratio_up >= calcfee)
                {
                    teach += conf.sign_ratio;
                    break;
                }
            }

            // Example: a base of 200 with a total bonus of 1500 gives 200 * 1.15 = 230 applicants,
            // truncated toward zero.
            sign_count = (int)(ori * (1 + teach / 10000));

            // 保存数据变化
            Save(false);
        }


        /// <summary>
        /// 设定公开招生
        /// </summary>
        public void SetPub(int id, float effect)
        {
            pub_id = id;
            // The multiplier scales the count SetPlan computed, so it must follow SetPlan; calling
            // SetPlan again replaces sign_count and discards it.
            sign_count = (int)(sign_count * effect);

            // 保存数据变化
            Save(false);
        }


        /// <summary>
        /// 招生
        /// </summary>
        public void AdmWork()
        {
            // count is the room left in the plan; nothing happens with no applicants or a full
            // plan.
            int count = plan_count - RealCount;
            if (sign_count <= 0 ||
                count <= 0)
            {
                return;
            }

            var confMgr = ConfManager.Instance;

            // The three branches differ only in their score table and weight input: the 本科 branch
            // uses the school's cooperation effect, the 研究生 and 博士 branches a fixed 1.
            switch ((StudentType)kind)
            {
            case StudentType.本科:
                {
                    int total = 0;
                    var results = new List<int>();
                    var valids = new List<EnrollBdCalc>();

                    int coop = (int)root.CooperaMgr.CountEffect(1);
                    var cfgs = confMgr.EnrollBdCalcs[level];

                    foreach (var conf in cfgs)
                    {
                        // Each row's weight is set from coop before use; rows with weight zero or
                        // less take no part in the draw.
                        conf.SetWeight(coop);
                        if (conf.weight > 0)
                        {
                            valids.Add(conf);
                            total += conf.weight;
                        }
                    }

                    for (int i = 0; i < sign_count; ++i)
                    {
                        // Roulette selection: with weights 30, 50 and 20, a draw of 65 passes the
                        // first row (65 is not below 30, leaving 35) and lands in the second (35
                        // is below 50).
                        int result = CommonTool.Random(0, total);

                        foreach (var conf in valids)
                        {
                            if (result < conf.weight)
                            {
                                // One applicant's score is drawn from the chosen row's min_score
                                // to max_score range.
                                results.Add(CommonTool.Random(conf.min_score, conf.max_score + 1));
                                break;
                            }
                            else
                            {
                                result -= conf.weight;
                            }
                        }
                    }

                    // Sorted highest first, so the first count entries are the admitted
                    // applicants.
                    results.Sort((x, y) =>
                        {
                            return x <= y ? 1 : -1;
                        });

                    // max_score is the best applicant and min_score the last one admitted, or the
                    // lowest applicant when no more applied than the room left; e.g. 230
                    // applicants with room for 100 give results[99].
                    max_score = results[0];
                    if (results.Count > count)
                        min_score = results[count - 1];
                    else
                        min_score = results[results.Count - 1];

                    // Existing counts are kept, so a second AdmWork call in the same round adds to
                    // them.
                    foreach (var conf in confMgr.StudentLevels.Values)
                    {
                        if (!students.ContainsKey(conf.level))
                        {
                            students[conf.level] = 0;
                        }
                    }

                    // Each admitted score adds one to every level whose inclusive score_dw to
                    // score_up range holds it; a score outside all ranges adds to no level and so
                    // does not raise RealCount.
                    for (int i = 0; i < results.Count && i < count; ++i)
                    {
                        int r = results[i];

                        foreach (var conf in confMgr.StudentLevels.Values)
                        {
                            if (r >= conf.score_dw && r <= conf.score_up)
                            {
                                ++students[conf.level];
                            }
                        }
                    }
                }
                break;


            // Same steps as the 本科 branch, reading EnrollMdCalcs for the captured level.
            case StudentType.研究生:
                {
                    int total = 0;
                    int coop = 1;
                    var results = new List<int>();
                    var valids = new List<EnrollMdCalc>();
                    var cfgs = confMgr.EnrollMdCalcs[level];

                    foreach (var conf in cfgs)
                    {
                        conf.SetWeight(coop);
                        if (conf.weight > 0)
                        {
                            valids.Add(conf);
                            total += conf.weight;
                        }
                    }

                    for (int i = 0; i < sign_count; ++i)
                    {
                        int result = CommonTool.Random(0, total);

                        foreach (var conf in valids)
                        {
                            if (result < conf.weight)
                            {
                                results.Add(CommonTool.Random(conf.min_score, conf.max_score + 1));
                                break;
                            }
                            else
                            {
                                result -= conf.weight;
                            }
                        }
                    }

                    results.Sort((x, y) =>
                        {
                            return x <= y ? 1 : -1;
                        });

                    max_score = results[0];
                    if (results.Count > count)
                        min_score = results[count - 1];
                    else
                        min_score = results[results.Count - 1];

                    foreach (var conf in confMgr.StudentLevels.Values)
                    {
                        if (!students.ContainsKey(conf.level))
                        {
                            students[conf.level] = 0;
                        }
                    }

                    for (int i = 0; i < results.Count && i < count; ++i)
                    {
                        int r = results[i];

                        foreach (var conf in confMgr.StudentLevels.Values)
                        {
                            if (r >= conf.score_dw && r <= conf.score_up)
                            {
                                ++students[conf.level];
                            }
                        }
                    }
                }
                break;


            // Same steps again, reading EnrollDdCalcs for the captured level.
            case StudentType.博士:
                {
                    int total = 0;
                    int coop = 1;
                    var results = new List<int>();
                    var valids = new List<EnrollDdCalc>();
                    var cfgs = confMgr.EnrollDdCalcs[level];

                    foreach (var conf in cfgs)
                    {
                        conf.SetWeight(coop);
                        if (conf.weight > 0)
                        {
                            valids.Add(conf);
                            total += conf.weight;
                        }
                    }

                    for (int i = 0; i < sign_count; ++i)
                    {
                        int result = CommonTool.Random(0, total);

                        foreach (var conf in valids)
                        {
                            if (result < conf.weight)
                            {
                                results.Add(CommonTool.Random(conf.min_score, conf.max_score + 1));
                                break;
                            }
                            else
                            {
                                result -= conf.weight;
                            }
                        }
                    }

                    results.Sort((x, y) =>
                        {
                            return x <= y ? 1 : -1;
                        });

                    max_score = results[0];
                    if (results.Count > count)
                        min_score = results[count - 1];
                    else
                        min_score = results[results.Count - 1];

                    foreach (var conf in confMgr.StudentLevels.Values)
                    {
                        if (!students.ContainsKey(conf.level))
                        {
                            students[conf.level] = 0;
                        }
                    }

                    for (int i = 0; i < results.Count && i < count; ++i)
                    {
                        int r = results[i];

                        foreach (var conf in confMgr.StudentLevels.Values)
                        {
                            if (r >= conf.score_dw && r <= conf.score_up)
                            {
                                ++students[conf.level];
                            }
                        }
                    }
                }
                break;
            }

            // Saved once after the switch, including for a kind outside the three handled types,
            // which changes nothing.
            Save(false);
        }


        /// <summary>
        /// 结束此次招生
        /// </summary>
        public void EndWork()
        {
            // plan_fee and plan_count survive, so the previous plan figures remain until SetPlan
            // is called again; only Reset clears them.
            level = 0;
            pub_id = 0;
            sign_count = 0;
            min_score = 0;
            max_score = 0;
            students.Clear();

            Save(false);
        }


        /// <summary>
        /// 随机权力影响
        /// </summary>
        public float RandPower()
        {
            // Averages one random draw per admitted student, each taken between that student's
            // level bounds in init_power.
            float result = 0;
            float num = 0;
            var confMgr = ConfManager.Instance;

            foreach (var itm in students)
            {
                num += itm.Value;
                var conf = confMgr.StudentLevels[itm.Key];

                for (int i = 0; i < itm.Value; ++i)
                {
                    // Example: two students whose draws are 12 and 18 give an average of 15.
                    result += CommonTool.Random(conf.init_power[0], conf.init_power[1]);
                }
            }

            // With no admitted students this returns 0 instead of dividing by zero.
            return num == 0 ? 0 : result / num;
        }


        /// <summary>
        /// 随机压力影响
        /// </summary>
        public float RandPress()
        {
            // Same averaging as RandPower, using the init_press bounds of each level.
            float result = 0;
            float num = 0;
            var confMgr = ConfManager.Instance;

            foreach (var itm in students)
            {
                num += itm.Value;
                var conf = confMgr.StudentLevels[itm.Key];

                for (int i = 0; i < itm.Value; ++i)
                {
                    result += CommonTool.Random(conf.init_press[0], conf.init_press[1]);
                }
            }

            return num == 0 ? 0 : result / num;
        }


        public override void Reset()
        {
            // Clears every field, including the plan figures EndWork keeps, and does not call
            // Save.
            level = 0;
            pub_id = 0;
            plan_fee = 0;
            plan_count = 0;
            sign_count = 0;
            min_score = 0;
            max_score = 0;
            students.Clear();
        }


        protected override void Init(Hashtable table)
        {
            // Keys match the ones Pack writes; students is passed as the existing dictionary
            // rather than by ref.
            DataParseTool.Parse(table, "level", ref level);
            DataParseTool.Parse(table, "pub_id", ref pub_id);
            DataParseTool.Parse(table, "plan_fee", ref plan_fee);
            DataParseTool.Parse(table, "plan_count", ref plan_count);
            DataParseTool.Parse(table, "sign_count", ref sign_count);
            DataParseTool.Parse(table, "min_score", ref min_score);
            DataParseTool.Parse(table, "max_score", ref max_score);
            DataParseTool.Parse(table, "students", students);
        }


        protected override Hashtable Pack()
        {
            // students goes through DataCodeTool.Encode, while the other fields are stored as
            // plain ints.
            return new Hashtable()
            {
                { "level", level },
                { "pub_id", pub_id },
                { "plan_fee", plan_fee },
                { "plan_count", plan_count },
                { "sign_count", sign_count },
                { "min_score", min_score },
                { "max_score", max_score },
                { "students", DataCodeTool.Encode(students) }
            };
        }

    }
}
