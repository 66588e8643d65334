/*
 * Models business fields (商圈) and the shops in them. BusinessData holds one field's shop kind and
 * name, this month's profit, last month's profit, a once-a-month refresh flag and a popularity
 * value, and persists them through Pack and Init under matching keys. BusinessMgr keeps one
 * BusinessData per field number, opens fields in number order for money through DoExpend, draws
 * random shops with RandomShop, and sums costs and profits across fields. Daily handling adds
 * profit from popularity and lets popularity drift; monthly handling moves profit into lastfit and
 * allows a refresh again.
 */
using System.Collections.Generic;
using System.Collections;
using SchoolMaster.Conf;
using SchoolMaster.Base;
using System;

namespace SchoolMaster.Data
{
    //商业数据
    public class BusinessData : StorageData
    {
        int field;
        int skind;
        int sname;
        int profit;
        int lastfit;
        /// <summary>
        /// 1 while this month's refresh is still available; DoRefresh clears it and MonthHandle
        /// sets it back.
        /// </summary>
        int refresh;
        FloatData popular;

        //商圈
        public int Field { get { return field; } }
        //商铺种类
        public int Skind { get { return skind; } }
        //商铺名称
        public int Sname { get { return sname; } }
        //商铺盈余
        public int Profit { get { return profit; } }
        //前月商铺盈余
        public int Lastfit { get { return lastfit; } }
        //商铺人气
        public FloatData Popular { get { return popular; } }

        public BusinessData(SchoolData school, string root, int field) : base(school, root)
        {
            this.field = field;
            skind = 0;
            sname = 0;
            profit = 0;
            lastfit = 0;
            refresh = 1;
            popular = new FloatData(0,0, 10000);
            // Every popularity change saves the record through OnValueChange.
            popular.OnValueChange += OnValueChange;
        }
        //判断是否开启商铺
        public bool HasShop()
        {
            // A kind of 0 marks a field with no shop; DelShop and Reset return it to 0.
            return skind > 0;
        }
        //获取商铺名称
        public string ShopName()
        {
            ConfManager conf = ConfManager.Instance;
            // Builds the same name-plus-kind string that RandomShop returns, looked up from the
            // stored ids, so both ids must have config rows.
            return LanguageTool.Get(conf.BusinessNames[sname].name) + LanguageTool.Get(conf.BusinessKinds[skind].name);
        }
        //开启商铺
        public void AddShop(int kind, int name, int popular)
        {
            skind = kind;
            sname = name;
            this.popular.Value = popular;
            Save(false);
        }
        //停止商铺
        public void DelShop()
        {
            skind = 0;
            sname = 0;
            popular.Value = 0;
            Save(false);
        }
        //刷新一次
        public void DoRefresh()
        {
            refresh = 0;
            Save(false);
        }
        //是否能够刷新
        public bool CanRefresh()
        {
            return refresh != 0;
        }
        //批准商铺
        public ConfigType.ErrorCode DoFind()
        {
            var state = CanFind();
            if (state != ConfigType.ErrorCode.正确)
                return state;
            // DoFind only charges the fee at the current school level; it does not change the shop
            // itself.
            int value = FindCost();
            root.Attr.Money.Change(-value);
            return state;
        }
        //判断是否能批准
        public ConfigType.ErrorCode CanFind()
        {
            int cost = FindCost();
            if (!root.Attr.Money.Check(-cost))
                return ConfigType.ErrorCode.货币不够;
            return ConfigType.ErrorCode.正确;
        }
        //获取批准花费
        public int FindCost()
        {
            return ConfManager.Instance.SchoolLevels[root.Attr.Level.Value].business_find;
        }

        protected override void DayHandle()
        {
            ConfManager conf = ConfManager.Instance;
            if (skind > 0 && root.Attr.Teach != 0)
            {
                BusinessField value = conf.BusinessFields[field];
                float add = conf.SchoolLevels[root.Attr.Level.Value].business_add;
                // Daily profit is popularity times the school level's business_add, truncated: a
                // popularity of 500 with business_add 0.2 adds 100.
                profit += (int)(popular.Value * add);
                //波动
                float d = popular.Value * CommonTool.Random(value.change_dw, value.change_up) / 100;
                popular.Change(d);
            }
        }

        protected override void MonthHandle()
        {
            // Closes the month: this month's profit becomes lastfit, the count restarts at 0 and
            // the refresh is offered again.
            lastfit = profit;
            profit = 0;
            refresh = 1;
            Save(false);
        }

        void OnValueChange(float old, float now)
        {
            Save(false);
        }

        public override void Reset()
        {
            skind = 0;
            sname = 0;
            profit = 0;
            lastfit = 0;
            refresh = 1;
            popular.Value = 0;
        }

        protected override void Init(Hashtable table)
        {
            // Popularity is parsed into a local and then assigned through Value, because the
            // stored member is a FloatData rather than a plain number.
            float popular = 0;
            DataParseTool.Parse(table, "field", ref field);
            DataParseTool.Parse(table, "skind", ref skind);
            DataParseTool.Parse(table, "sname", ref sname);
            DataParseTool.Parse(table, "profit", ref profit);
            DataParseTool.Parse(table, "lastfit", ref lastfit);
            DataParseTool.Parse(table, "refresh", ref refresh);
            DataParseTool.Parse(table, "popular", ref popular);
            this.popular.Value = popular;
        }

        protected override Hashtable Pack()
        {
            // Keys here must match the names Init parses.
            return new Hashtable() {
                { "field", field },
                { "skind", skind },
                { "sname", sname },
                { "profit", profit },
                { "lastfit", lastfit },
                { "refresh", refresh },
                { "popular", popular.Value }
            };
        }
    }

    //商业管理器
    public class BusinessMgr : StorageMgrEx<BusinessData>
    {
        public BusinessMgr(SchoolData school, string root) : base(school, root)
        {

        }
        //月度花费
        public int KeepCost()
        {
            int value = 0;
            ConfManager conf = ConfManager.Instance;
            foreach (BusinessData data in datas.Values)
                value += conf.BusinessFields[data.Field].keep_cost;
            return value;
        }
        //获取商业总盈余
        public int GetProfit()
        {
            int value = 0;
            ConfManager conf = ConfManager.Instance;
            foreach (BusinessData data in datas.Values)
                value += data.Profit;
            return value;
        }
        //获取商业上月盈余
        public int GetLastfit()
        {
            int value = 0;
            ConfManager conf = ConfManager.Instance;
            foreach (BusinessData data in datas.Values)
                value += data.Lastfit;
            return value;
        }
        //开辟商圈
        public ConfigType.ErrorCode DoExpend()
        {
            var state = CanExpend();
            if (state != ConfigType.ErrorCode.正确)
                return state;
            // Fields are numbered from 1 with no gaps, so the next field is Count + 1: with fields
            // 1 and 2 open, field 3 opens next.
            int f = datas.Count + 1;
            BusinessField item = ConfManager.Instance.BusinessFields[f];
            BusinessData data = new BusinessData(root, key + f, f);
            data.Init();
            datas[f] = data;
            root.Attr.Money.Change(-item.open_cost);
            // Saving keys records the new field's storage key so Load restores it.
            root.StorageMgr.SaveKeys();
            return state;
        }
        //判断是否能开辟商圈
        public ConfigType.ErrorCode CanExpend()
        {
            int f = datas.Count + 1;
            ConfManager conf = ConfManager.Instance;
            // No config row for the next number means every configured field is already open.
            if (!conf.BusinessFields.ContainsKey(f))
                return ConfigType.ErrorCode.达到上限;
            BusinessField item = conf.BusinessFields[f];
            if (!root.Attr.Money.Check(-item.open_cost))
                return ConfigType.ErrorCode.货币不够;
            return ConfigType.ErrorCode.正确;
        }
        //获取扩建花费
        public long ExpendCost()
        {
            int f = datas.Count + 1;
            ConfManager conf = ConfManager.Instance;
            if (!conf.BusinessFields.ContainsKey(f))
                return -1L;
            BusinessField item = conf.BusinessFields[f];
            return item.open_cost;
        }
        //随机商铺
        public string RandomShop(out int kind, out int name, out int popular)
        {
            kind = 0;
            name = 0;
            popular = 0;
            ConfManager conf = ConfManager.Instance;
            // Kinds and names already used by open shops are collected so a new shop avoids
            // repeating them.
            HashSet<int> kinds = new HashSet<int>();
            HashSet<int> names = new HashSet<int>();
            foreach (BusinessData data in datas.Values)
            {
                if (data.HasShop())
                {
                    kinds.Add(data.Skind);
                    names.Add(data.Sname);
                }
            }
            List<BusinessKind> ks = new List<BusinessKind>();
            foreach (BusinessKind o in conf.BusinessKinds.Values) if (!kinds.Contains(o.kind)) ks.Add(o);
            // When every kind is in use, all kinds become candidates again; null is returned only
            // when config holds no kinds at all. Names follow the same rule below.
            if(ks.Count == 0)
            {
                ks.AddRange(conf.BusinessKinds.Values);
                if (ks.Count == 0)
                    return null;
            }
            List<BusinessName> ns = new List<BusinessName>();
            foreach (BusinessName o in conf.BusinessNames.Values) if (!names.Contains(o.id)) ns.Add(o);
            if (ns.Count == 0)
            {
                ns.AddRange(conf.BusinessNames.Values);
                if (ns.Count == 0)
                    return null;
            }
            int level = root.Attr.Level.Value;
            BusinessKind k = ks[CommonTool.Random(0, ks.Count)];
            BusinessName n = ns[CommonTool.Random(0, ns.Count)];
            // The popularity range grows with school level: base_dw 100, level_dw 20 and level 3
            // give a lower bound of 160; base_up 200 and level_up 30 give an upper bound of 290.
            int dw = k.base_dw + k.level_dw * level;
            int up = k.base_up + k.level_up * level;
            popular = CommonTool.Random(dw, up);
            name = n.id;
            kind = k.kind;
            return LanguageTool.Get(n.name) + LanguageTool.Get(k.name);
        }
        //加载存储器数据
        protected override void Load()
        {
            foreach (BusinessField o in ConfManager.Instance.BusinessFields.Values)
            {
                string k = key + o.field;
                if (root.StorageMgr.Contain(k))
                {
                    BusinessData data = new BusinessData(root, k, o.field);
                    datas[o.field] = data;
                    data.Init();
                }
            }

        }
        //创建存储器数据
        protected override void Create()
        {
            foreach (BusinessField o in ConfManager.Instance.BusinessFields.Values)
            {
                // Fields with open_cost 0 start open in a new game.
                if(o.open_cost == 0)
                {
                    BusinessData data = new BusinessData(root, key + o.field, o.field);
                    datas[o.field] = data;
                    data.Init();
                    if (o.init_shop > 0)
                    {
                        int kind, name, popular;
                        if (RandomShop(out kind, out name, out popular) != null)
                            data.AddShop(kind, name, o.init_popular);
                    }
                }
            }
        }
    }
}
