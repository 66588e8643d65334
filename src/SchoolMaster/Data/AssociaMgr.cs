/*
 * Keeps the school's association records, one AssociaData per config id in the inherited datas
 * dictionary, each stored under key plus that id. Records arrive in three ways: DoBuild charges
 * money for an item whose active flag is set, HandlePoint unlocks a random inactive item once
 * daily points reach a randomly drawn limit, and InitData adds every item with have > 0 once the
 * shared build state is Normal. Score, KeepCost, GetEffect, LibraryAdd and StadiumAdd each sum
 * over records whose current level has a row in AssociaLevels, so a record at an unconfigured
 * level adds nothing. Daily work runs only while root.Attr.Teach is nonzero.
 */
using System.Collections.Generic;
using SchoolMaster.Conf;
using SchoolMaster.Base;

namespace SchoolMaster.Data
{
    //社团管理器
    public class AssociaMgr : StorageMgrEx<AssociaData>
    {
        //创建状态
        StorageBuild build;
        /// <summary>
        /// Threshold the accumulated point must reach before the next inactive association unlocks;
        /// a new one is drawn after each unlock.
        /// </summary>
        StorageInt limit;
        /// <summary>
        /// Running total of daily association points carried between days; after an unlock it keeps
        /// only the amount left over past the limit.
        /// </summary>
        StorageFloat point;

        //获取评分
        public int Score
        {
            get
            {
                int value = 0;
                ConfManager conf = ConfManager.Instance;
                foreach (AssociaData data in datas.Values )
                {
                    if (conf.AssociaLevels[data.Ident].ContainsKey(data.Level))
                        value += conf.AssociaLevels[data.Ident][data.Level].score;
                }
                return value;
            }
        }
        public StorageBuild Build { get { return build; } }
        public AssociaMgr(SchoolData school, string root) : base(school,root)
        {
            build = new StorageBuild(school, key + "_bud", 242);
            limit = new StorageInt(school, key + "_lmt");
            point = new StorageFloat(school, key + "_poi");
            // When the build finishes later, OnStateChange adds the have > 0 records that Create
            // skips while the build state is not yet Normal.
            build.OnStateChange += OnStateChange;
        }
        //月度花费
        public int KeepCost()
        {
            int value = 0;
            ConfManager conf = ConfManager.Instance;
            foreach (AssociaData data in datas.Values)
            {
                if (conf.AssociaLevels[data.Ident].ContainsKey(data.Level))
                {
                    // A supported association costs double: a keep_cost of 100 adds 200 while
                    // Support.Value is above 0.
                    if (data.Support.Value > 0)
                        value += conf.AssociaLevels[data.Ident][data.Level].keep_cost * 2;
                    else 
                        value += conf.AssociaLevels[data.Ident][data.Level].keep_cost;
                }
            }
            return value;
        }
        //根据效果类型，获取效果值
        public float GetEffect(int colg, EffectType type)
        {
            float value = 0;
            AssociaLevel level;
            ConfManager conf = ConfManager.Instance;
            foreach (AssociaData data in datas.Values)
            {
                if (conf.AssociaLevels[data.Ident].ContainsKey(data.Level))
                {
                    level = conf.AssociaLevels[data.Ident][data.Level];
                    // A negative colg_lmt applies the level's effect to every college; otherwise
                    // only the college whose number equals colg gets it.
                    if (level.colg_lmt < 0 || level.colg_lmt == colg)
                        value += level.GetEffect((int)type);
                }
            }
            return value;
        }
        //图书添加
        public int LibraryAdd(int id)
        {
            int value = 0;
            AssociaLevel level;
            ConfManager conf = ConfManager.Instance;
            foreach (AssociaData data in datas.Values)
            {
                if (conf.AssociaLevels[data.Ident].ContainsKey(data.Level))
                {
                    level = conf.AssociaLevels[data.Ident][data.Level];
                    // Only levels whose library_key equals id contribute, so several associations
                    // keyed to the same library id stack.
                    if (id == level.library_key)
                        value += level.library_add;
                }
            }
            return value;
        }
        //运动添加
        public int StadiumAdd(int id)
        {
            int value = 0;
            AssociaLevel level;
            ConfManager conf = ConfManager.Instance;
            foreach (AssociaData data in datas.Values)
            {
                if (conf.AssociaLevels[data.Ident].ContainsKey(data.Level))
                {
                    level = conf.AssociaLevels[data.Ident][data.Level];
                    // Same summing rule as LibraryAdd, keyed on stadium_key instead.
                    if (id == level.stadium_key)
                        value += level.stadium_add;
                }
            }
            return value;
        }
        //创建社团
        public ConfigType.ErrorCode DoBuild(int id)
        {
            var code = CanBuild(id);
            if (code != ConfigType.ErrorCode.正确)
                return code;
            // The new record starts in BuildState.Build with build_days to count down, and the
            // build cost is taken only after CanBuild has passed its money check.
            AssociaItem item = ConfManager.Instance.AssociaItems[id];
            AssociaData data = new AssociaData(root, key + id,  id);
            data.Change(BuildState.Build, item.build_days);
            root.Attr.Money.Change(-item.build_cost);
            datas[id] = data;
            return code;
        }
        public ConfigType.ErrorCode CanBuild(int id)
        {
            // Checks run in this order, so an id already built reports 已经创建了 even if its config
            // row is gone; items with active == 0 can only arrive through HandlePoint or InitData.
            if (datas.ContainsKey(id))
                return ConfigType.ErrorCode.已经创建了;
            ConfManager conf = ConfManager.Instance;
            if (!conf.AssociaItems.ContainsKey(id))
                return ConfigType.ErrorCode.没有该配置;
            AssociaItem item = conf.AssociaItems[id];
            if(item.active == 0)
                return ConfigType.ErrorCode.不能主动创建;
            if (!root.Attr.Money.Check(-item.build_cost))
                return ConfigType.ErrorCode.货币不够;
            return ConfigType.ErrorCode.正确;
        }
        //加载存储器数据
        protected override void Load()
        {
            ConfManager conf = ConfManager.Instance;
            // Manager-level storage is restored first; then only config items whose storage key
            // exists get a record, so items no longer in config are not loaded.
            build.Init();
            limit.Init();
            point.Init();
            foreach (AssociaItem item in conf.AssociaItems.Values)
            {
                string k = key + item.id;
                if (root.StorageMgr.Contain(k))
                {
                    AssociaData data = new AssociaData(root, k, item.id);
                    datas[item.id] = data;
                    data.Init();
                }
            }
        }
        //创建存储器数据
        protected override void Create()
        {
            ConfManager conf = ConfManager.Instance;
            build.Init();
            point.Init();
            // A fresh game draws its first unlock threshold using AssociaLimitMin and
            // AssociaLimitMax + 1 as the bounds; point starts from its own Init.
            limit.Init(CommonTool.Random(conf.GetConstInt("AssociaLimitMin"), conf.GetConstInt("AssociaLimitMax") + 1));
            if (build.State == BuildState.Normal)
                InitData();
        }
        //日度计算处理
        protected override void DayHandle()
        {
            if (root.Attr.Teach != 0)
            {
                ConfManager conf = ConfManager.Instance;
                int day = root.TimeMgr.CurrentDay;
                SchoolLevel level = conf.SchoolLevels[root.Attr.Level.Value];
                HandlePoint(level.associa_point);
                // Popularity is added once a month, on the day matching the AssociaPopularDay
                // constant, and only to inactive associations with a configured level.
                if (day == conf.GetConstInt("AssociaPopularDay"))
                {
                    float add;
                    foreach (AssociaData data in datas.Values)
                    {
                        if (conf.AssociaItems[data.Ident].active <= 0 && conf.AssociaLevels[data.Ident].ContainsKey(data.Level))
                        {
                            // The daily base is scaled by library and stadium bonuses in
                            // ten-thousandths and then by 30: associa_popular 2 with bonuses of
                            // 500 and 500 gives 2 × 1.1 × 30 = 66, doubled to 132 when supported.
                            add = level.associa_popular * (1 + (root.LibraryMgr.AssociaAdd(data.Ident) + root.StadiumMgr
                                .AssociaAdd(data.Ident)) / 10000f) * 30;
                            if (data.Support.Value > 0)
                                add *= 2;
                            data.Popular.Change(add);
                        }
                    }
                }
            }
        }
        //处理积分
        void HandlePoint(float point)
        {
            // Example: a point of 8 plus 3 against a limit of 10 gives 11, so one association
            // unlocks, point keeps the 1 left over and a new limit is drawn.
            float v = this.point.Value + point;
            
            if (v < limit.Value) 
            { 
                this.point.Value = v;
                return;
            }
                
            ConfManager conf = ConfManager.Instance;
            List<AssociaItem> items = new List<AssociaItem>();
            foreach (AssociaItem i in conf.AssociaItems.Values)
            {
                // Candidates are inactive items not yet owned; active items only come from
                // DoBuild.
                if (i.active <= 0 && !datas.ContainsKey(i.id))
                    items.Add(i);
            }
            if (items.Count > 0)
            {
                AssociaItem item = items[CommonTool.Random(0, items.Count)];
                AssociaData data = new AssociaData(root, key + item.id, item.id);
                data.Init();
                datas[item.id] = data;
                root.DoAssociaUnlock(item.id);
                this.point.Value = v - limit.Value;
                limit.Value = CommonTool.Random(conf.GetConstInt("AssociaLimitMin"), conf.GetConstInt("AssociaLimitMax") + 1);
                // Saving storage keys records the new record's key so Load finds it later.
                root.StorageMgr.SaveKeys();
            }
        }
        //初始化数据
        void InitData()
        {
            foreach (AssociaItem o in ConfManager.Instance.AssociaItems.Values)
            {
                // Only items flagged with have > 0 start owned; an existing entry for the same id
                // is replaced.
                if (o.have > 0)
                {
                    AssociaData data = new AssociaData(root, key + o.id, o.id);
                    datas[o.id] = data;
                    data.Init();
                }
            }
        }
        //状态改变通知
        void OnStateChange(BuildState info)
        {
            if (build.State == BuildState.Normal)
                InitData();
        }
    }
}
