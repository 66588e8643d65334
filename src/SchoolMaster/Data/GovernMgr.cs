/*
 * Keeps school-level governance state: the chosen policy id per policy kind, the months of subsidy
 * left, and a set of activity ids, each a storage member under key plus "_poli", "_subs" and
 * "_actv". GetEffect sums the configured effects of active policies that apply to a college,
 * GetSubsidy pays a constant amount while months remain, and MonthHandle counts the months down.
 * ActivityHold charges an activity's cost when the money check passes and hands the outcome to
 * ActivityEffc, which applies the configured settlement for it. Reset, Init and Pack do nothing,
 * so persistence goes through the storage members.
 */
using System.Collections;
using System.Collections.Generic;
using SchoolMaster.Base;
using SchoolMaster.Conf;


namespace SchoolMaster.Data
{
    /// <summary>
    /// 学校管理状态
    /// </summary>
    public class GovernMgr : StorageData
    {

        // 学校政策状态
        // 政策种类ID->具体政策ID
        StorageDict policy;
        public StorageDict Policy { get { return policy; } }


        // 国家补助状态
        // 剩余月份
        StorageInt subsidy;


        // 已举办的活动
        StorageSetI activity;
        public StorageSetI Activity { get { return activity; } }


        public GovernMgr(SchoolData school, string root) :
            base(school, root)
        {
            policy = new StorageDict(school, key + "_poli");
            subsidy = new StorageInt(school, key + "_subs");
            activity = new StorageSetI(school, key + "_actv");
        }


        /// <summary>
        /// 发放补助
        /// </summary>
        public int GetSubsidy()
        {
            // Pays the SubsidyMoney constant on each call while months remain; only MonthHandle
            // lowers the count.
            if (subsidy.Value > 0)
            {
                return ConfManager.Instance.GetConstInt("SubsidyMoney");
            }

            return 0;
        }


        /// <summary>
        /// 计算学院政策影响
        /// </summary>
        public float GetEffect(int colg, EffectType type)
        {
            float effect = 0;

            var confMgr = ConfManager.Instance;

            foreach (var id in policy.Datas)
            {
                // The policy kind and its selected id together index PolicyItems to find the level
                // config.
                var dic = confMgr.PolicyItems[id.Key];
                var level = dic[id.Value];

                // A negative colg_lmt makes the policy apply to every college.
                if (level.colg_lmt < 0 || level.colg_lmt == colg)
                {
                    effect += level.GetEffect((int)type);
                }
            }

            return effect;
        }


        /// <summary>
        /// 判断活动能否举办
        /// </summary>
        public bool CanHold(ActivityItem conf)
        {
            int year = root.TimeMgr.CurrentYear;

            // Activities are unavailable before start_year; a positive times_year limits them to
            // years divisible by it, e.g. times_year 4 allows years 4, 8 and 12.
            if (conf.start_year > year)
            {
                return false;
            }

            if (conf.times_year > 0 &&
                year % conf.times_year != 0)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// 举办一次活动
        /// </summary>
        public bool ActivityHold(ActivityItem conf)
        {
            // The cost row depends on both the school level and the activity id.
            var costConf = ConfManager.Instance.ActivityCosts[root.Attr.Level.Value][conf.id];

            // When Money.Check of the negative cost fails, no money is taken and the settlement
            // for hold -1 is applied instead.
            if (!root.Attr.Money.Check(-costConf.cost))
            {
                ActivityEffc(conf, -1);
                return false;
            }

            // Money is deducted before the success settlement is applied.
            root.Attr.Money.Change(-costConf.cost);
            ActivityEffc(conf, 1);
            return true;
        }


        /// <summary>
        /// 活动结算
        /// hold : 1成功 0正常 -1失败
        /// </summary>
        public void ActivityEffc(ActivityItem conf, int hold)
        {
            var confMgr = ConfManager.Instance;

            // 查看是否有该结算分类
            if (!confMgr.ActivityEffcs.ContainsKey(conf.id))
            {
                return;
            }

            // 查看是否有该结算类型
            if (!confMgr.ActivityEffcs[conf.id].ContainsKey(hold))
            {
                return;
            }

            var itm = confMgr.ActivityEffcs[conf.id][hold];
            // The settlement row is cast to EffectObject and passed to root.AddEffect with -1.
            root.AddEffect(-1, (EffectObject)itm);

            // An empty desc shows no prompt; otherwise its text is looked up through LanguageTool.
            if (itm.desc != string.Empty)
            {
                root.DoSchoolPrompt(LanguageTool.Get(itm.desc));
            }
        }


        protected override void Load()
        {
            policy.Init();
            subsidy.Init();
            activity.Init();

            // 补全政策种类
            foreach (var itm in ConfManager.Instance.PolicyKinds.Values)
            {
                // Policy kinds missing from saved data get their init_id, so GetEffect finds an
                // entry for every configured kind.
                if (!policy.Datas.ContainsKey(itm.kind))
                {
                    policy.Append(itm.kind, itm.init_id);
                }
            }
        }


        protected override void Create()
        {
            var confMgr = ConfManager.Instance;

            var dictPolicy = new Dictionary<int, int>();

            foreach (var itm in confMgr.PolicyKinds.Values)
            {
                dictPolicy[itm.kind] = itm.init_id;
            }

            policy.Init(dictPolicy);
            // The subsidy starts with SubsidyMonth months.
            subsidy.Init(confMgr.GetConstInt("SubsidyMonth"));
            activity.Init();
        }


        protected override void MonthHandle()
        {
            // 处理补助减少
            if (subsidy.Value > 0)
            {
                // The count stops at zero, after which GetSubsidy pays nothing.
                --subsidy.Value;
            }
        }


        public override void Reset()
        {
            // do nothing
        }


        protected override void Init(Hashtable table)
        {
            // do nothing
        }


        protected override Hashtable Pack()
        {
            return null;
        }

    }
}
