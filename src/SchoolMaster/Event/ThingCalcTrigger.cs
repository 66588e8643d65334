/*
 * Draws one item (thing) at random by weight and raises a ThingCalc event for it, but only while
 * the player holds none. RandItem filters the configured ThingItems by usage count and by the
 * conditions listed for each in ThingConds, sums the weights of the survivors and walks the list
 * to pick one. The first CheckCond overload reads a value from the school or from the entries of
 * one of nine managers, chosen by the condition's type fields. The second overload compares that
 * value with the condition's threshold. When a condition picks a random matching entry, that entry
 * travels out through obj into the event's "obj" argument.
 */
using System.Collections.Generic;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;

namespace SchoolMaster.Event
{
    /// <summary>
    /// 计算道具触发器
    /// </summary>
    public class ThingCalcTrigger : BasicTrigger
    {
        public ThingCalcTrigger(StageManager stage) : base (stage)
        {
        }

        protected override void OnWork()
        {
            // A positive Thing value means an item is already held, so nothing is drawn and no
            // event is raised.
            if (_main_info.Thing.Value > 0) return;             //有道具时不触发   

            object obj;
            //随机道具
            var item = RandItem(out obj);
            if (item == null) return;

            //分配事件
            var evt = _event_mgr.AllocEvent();
            evt.args["id"] = item.id;
            // "obj" is set either way, to a fresh placeholder object when no entry was chosen, so
            // the key is present in every ThingCalc event.
            if (obj != null)
            {
                evt.args["obj"] = obj;
            }
            else
            {
                evt.args["obj"] = new object();
            }            
            evt.name = "ThingCalc";
            //触发事件
            _event_mgr.AppendEvent(evt);
        }

        private ThingItem RandItem(out object obj)
        {
            // total sums the weights of eligible items; list keeps them in config order for the
            // weighted walk; objs maps an item id to the entry its conditions chose.
            int total = 0;
            var mgr = ConfManager.Instance;
            List<ThingItem> list = new List<ThingItem>();
            Dictionary<int, object> objs = new Dictionary<int, object>();
            //累加道具权重
            bool valid;
            foreach (var item in mgr.ThingItems.Values)
            {
                // An item with count above 0 is dropped once the record shows count uses, e.g.
                // count 2 with two recorded uses; count 0 or below means no limit.
                if (item.count > 0 && _main_info.RecordMgr.Thing.Get(item.id) >= item.count) continue;     //超过最大次数
                // Items with no condition entry are eligible without any check.
                if (!mgr.ThingConds.ContainsKey(item.id))
                {
                    total += item.weight;
                    list.Add(item);
                    continue;                    
                }
                //检查条件
                valid = true;
                // Every condition must pass and the first failure stops the check. The out
                // parameter obj serves as scratch for each CheckCond call, and a non-null result
                // overwrites an earlier one, so the last random-mode condition decides the entry.
                // An entry stored for an item that later fails is never read, because that item is
                // not in list.
                foreach (var cond in mgr.ThingConds[item.id])
                {
                    if (!CheckCond(cond, out obj))
                    {
                        valid = false;
                        break;
                    }
                    if (obj != null) objs[item.id] = obj;
                }
                if (valid)
                {
                    total += item.weight;
                    list.Add(item);
                }
            }
            // Covers both no eligible items and eligible items whose weights add up to 0.
            if (total == 0)
            {
                obj = null;
                return null;
            }
            // Example: weights 10, 30 and 60 give total 100; rand 35 passes the first item (35 is
            // not below 10, leaving 25) and picks the second (25 < 30). An item of weight 0 is
            // never picked.
            int rand = CommonTool.Random(0, total);
            //根据权重选择道具
            foreach (var item in list)
            {
                if (rand < item.weight)
                {
                    if (objs.ContainsKey(item.id))
                    {
                        obj = objs[item.id];
                    }
                    else
                    {
                        obj = null;
                    }
                    return item;
                }
                rand -= item.weight;
            }
            // Reached only if rand is not below the sum of the listed weights.
            obj = null;
            return null;
        }

        /// <summary>
        /// 检查条件
        /// </summary>
        private bool CheckCond(ThingCond conf, out object obj)
        {
            // obj starts null and is set only in random mode, so the school, any-match and
            // single-entry paths return no entry.
            obj = null;
            // type1 selects the domain, type2 an entry id within it (0 means all entries), type3
            // the property, cast to that domain's own ValueN_IDType enum, and random > 0 asks for
            // a random matching entry.
            var type = (ValueType)conf.type1;
            switch (type)
            {
                case ValueType.学校:
                    // The school case hands the whole condition to _main_info.CondValue, which
                    // chooses the value from it.
                    return CheckCond(conf, _main_info.CondValue(conf));
                case ValueType.学院:
                    //全部
                    if (conf.type2 == 0)
                    {
                        //随机
                        if (conf.random > 0)
                        {
                            // Random mode collects every entry that passes and returns one of them
                            // through obj; if none passes, the condition fails.
                            var datas = new List<CollegeData>();
                            foreach (var data in _main_info.CollegeMgr.Datas.Values)
                            {
                                if (CheckCond(conf, data.CondValue((Value1_IDType)conf.type3)))
                                {
                                    datas.Add(data);
                                }
                            }
                            if (datas.Count == 0) return false;
                            obj = datas[CommonTool.Random(0, datas.Count)];
                            return true;
                        }
                        //任意有效
                        foreach (var data in _main_info.CollegeMgr.Datas.Values)
                        {
                            // Without random mode, one passing entry is enough, and an empty
                            // manager fails the condition.
                            if (CheckCond(conf, data.CondValue((Value1_IDType)conf.type3))) return true;
                        }
                        return false;
                    }
                    else
                    {
                        // A specific id with no entry fails the condition rather than being read
                        // as a default value.
                        var data = _main_info.CollegeMgr.GetData(conf.type2);
                        if (data == null) return false;
                        return CheckCond(conf, data.CondValue((Value1_IDType)conf.type3));
                    }
                // Same three modes as the college case, over canteen entries with Value2_IDType.
                case ValueType.食堂:
                    //全部
                    if (conf.type2 == 0)
                    {
                        //随机
                        if (conf.random > 0)
                        {
                            var datas = new List<CanteenData>();
                            foreach (var data in _main_info.CanteenMgr.Datas.Values)
                            {
                                if (CheckCond(conf, data.CondValue((Value2_IDType)conf.type3)))
                                {
                                    datas.Add(data);
                                }
                            }
                            if (datas.Count == 0) return false;
                            obj = datas[CommonTool.Random(0, datas.Count)];
                            return true;
                        }
                        //任意有效
                        foreach (var data in _main_info.CanteenMgr.Datas.Values)
                        {
                            if (CheckCond(conf, data.CondValue((Value2_IDType)conf.type3))) return true;
                        }
                        return false;
                    }
                    else
                    {
                        var data = _main_info.CanteenMgr.GetData(conf.type2);
                        if (data == null) return false;
                        return CheckCond(conf, data.CondValue((Value2_IDType)conf.type3));
                    }
                // Same three modes, over dormitory entries with Value3_IDType.
                case ValueType.宿舍:
                    //全部
                    if (conf.type2 == 0)
                    {
                        //随机
                        if (conf.random > 0)
                        {
                            var datas = new List<DormtryData>();
                            foreach (var data in _main_info.DormtryMgr.Datas.Values)
                            {
                                if (CheckCond(conf, data.CondValue((Value3_IDType)conf.type3)))
                                {
                                    datas.Add(data);
                                }
                            }
                            if (datas.Count == 0) return false;
                            obj = datas[CommonTool.Random(0, datas.Count)];
                            return true;
                        }
                        //任意有效
                        foreach (var data in _main_info.DormtryMgr.Datas.Values)
                        {
                            if (CheckCond(conf, data.CondValue((Value3_IDType)conf.type3))) return true;
                        }
                        return false;
                    }
                    else
                    {
                        var data = _main_info.DormtryMgr.GetData(conf.type2);
                        if (data == null) return false;
                        return CheckCond(conf, data.CondValue((Value3_IDType)conf.type3));
                    }
                // Library entries use Value4_IDType, with one extra mode for type3 101.
                case ValueType.图书馆:
                    //全部
                    if (conf.type2 == 0)
                    {
                        //开放
                        if (conf.type3 == 101)
                        {
                            // type3 101 compares the manager's Auto value instead of any entry's
                            // property, and it is checked before random mode.
                            return CheckCond(conf, _main_info.LibraryMgr.Auto.Value);
                        }
                        //随机
                        else if (conf.random > 0)
                        {
                            var datas = new List<LibraryData>();
                            foreach (var data in _main_info.LibraryMgr.Datas.Values)
                            {
                                if (CheckCond(conf, data.CondValue((Value4_IDType)conf.type3)))
                                {
                                    datas.Add(data);
                                }
                            }
                            if (datas.Count == 0) return false;
                            obj = datas[CommonTool.Random(0, datas.Count)];
                            return true;
                        }
                        //任意有效
                        foreach (var data in _main_info.LibraryMgr.Datas.Values)
                        {
                            if (CheckCond(conf, data.CondValue((Value4_IDType)conf.type3))) return true;
                        }
                        return false;
                    }
                    else
                    {
                        var data = _main_info.LibraryMgr.GetData(conf.type2);
                        if (data == null) return false;
                        return CheckCond(conf, data.CondValue((Value4_IDType)conf.type3));
                    }
                // Stadium entries use Value5_IDType, with the same type3 101 mode as the library.
                case ValueType.体育馆:
                    //全部
                    if (conf.type2 == 0)
                    {
                        //开放
                        if (conf.type3 == 101)
                        {
                            // Here type3 101 compares the manager's Open value.
                            return CheckCond(conf, _main_info.StadiumMgr.Open.Value);
                        }
                        //随机
                        else if (conf.random > 0)
                        {
                            var datas = new List<StadiumData>();
                            foreach (var data in _main_info.StadiumMgr.Datas.Values)
                            {
                                if (CheckCond(conf, data.CondValue((Value5_IDType)conf.type3)))
                                {
                                    datas.Add(data);
                                }
                            }
                            if (datas.Count == 0) return false;
                            obj = datas[CommonTool.Random(0, datas.Count)];
                            return true;
                        }
                        //任意有效
                        foreach (var data in _main_info.StadiumMgr.Datas.Values)
                        {
                            if (CheckCond(conf, data.CondValue((Value5_IDType)conf.type3))) return true;
                        }
                        return false;
                    }
                    else
                    {
                        var data = _main_info.StadiumMgr.GetData(conf.type2);
                        if (data == null) return false;
                        return CheckCond(conf, data.CondValue((Value5_IDType)conf.type3));
                    }
                // Same three modes, over service entries with Value6_IDType.
                case ValueType.服务:
                    //全部
                    if (conf.type2 == 0)
                    {
                        //随机
                        if (conf.random > 0)
                        {
                            var datas = new List<ServiceData>();
                            foreach (var data in _main_info.ServiceMgr.Datas.Values)
                            {
                                if (CheckCond(conf, data.CondValue((Value6_IDType)conf.type3)))
                                {
                                    datas.Add(data);
                                }
                            }
                            if (datas.Count == 0) return false;
                            obj = datas[CommonTool.Random(0, datas.Count)];
                            return true;
                        }
                        //任意有效
                        foreach (var data in _main_info.ServiceMgr.Datas.Values)
                        {
                            if (CheckCond(conf, data.CondValue((Value6_IDType)conf.type3))) return true;
                        }
                        return false;
                    }
                    else
                    {
                        var data = _main_info.ServiceMgr.GetData(conf.type2);
                        if (data == null) return false;
                        return CheckCond(conf, data.CondValue((Value6_IDType)conf.type3));
                    }
                // Same three modes, over association entries, read through AssociaData.CondValue
                // with Value7_IDType.
                case ValueType.社团:
                    //全部
                    if (conf.type2 == 0)
                    {
                        //随机
                        if (conf.random > 0)
                        {
                            var datas = new List<AssociaData>();
                            foreach (var data in _main_info.AssociaMgr.Datas.Values)
                            {
                                if (CheckCond(conf, data.CondValue((Value7_IDType)conf.type3)))
                                {
                                    datas.Add(data);
                                }
                            }
                            if (datas.Count == 0) return false;
                            obj = datas[CommonTool.Random(0, datas.Count)];
                            return true;
                        }
                        //任意有效
                        foreach (var data in _main_info.AssociaMgr.Datas.Values)
                        {
                            if (CheckCond(conf, data.CondValue((Value7_IDType)conf.type3))) return true;
                        }
                        return false;
                    }
                    else
                    {
                        var data = _main_info.AssociaMgr.GetData(conf.type2);
                        if (data == null) return false;
                        return CheckCond(conf, data.CondValue((Value7_IDType)conf.type3));
                    }
                // Same three modes, over logistics entries with Value8_IDType.
                case ValueType.后勤:
                    //全部
                    if (conf.type2 == 0)
                    {
                        //随机
                        if (conf.random > 0)
                        {
                            var datas = new List<LogistcData>();
                            foreach (var data in _main_info.LogistcMgr.Datas.Values)
                            {
                                if (CheckCond(conf, data.CondValue((Value8_IDType)conf.type3)))
                                {
                                    datas.Add(data);
                                }
                            }
                            if (datas.Count == 0) return false;
                            obj = datas[CommonTool.Random(0, datas.Count)];
                            return true;
                        }
                        //任意有效
                        foreach (var data in _main_info.LogistcMgr.Datas.Values)
                        {
                            if (CheckCond(conf, data.CondValue((Value8_IDType)conf.type3))) return true;
                        }
                        return false;
                    }
                    else
                    {
                        var data = _main_info.LogistcMgr.GetData(conf.type2);
                        if (data == null) return false;
                        return CheckCond(conf, data.CondValue((Value8_IDType)conf.type3));
                    }
                // Same three modes, over cooperation entries with Value9_IDType.
                case ValueType.合作:
                    //全部
                    if (conf.type2 == 0)
                    {
                        //随机
                        if (conf.random > 0)
                        {
                            var datas = new List<CooperaData>();
                            foreach (var data in _main_info.CooperaMgr.Datas.Values)
                            {
                                if (CheckCond(conf, data.CondValue((Value9_IDType)conf.type3)))
                                {
                                    datas.Add(data);
                                }
                            }
                            if (datas.Count == 0) return false;
                            obj = datas[CommonTool.Random(0, datas.Count)];
                            return true;
                        }
                        //任意有效
                        foreach (var data in _main_info.CooperaMgr.Datas.Values)
                        {
                            if (CheckCond(conf, data.CondValue((Value9_IDType)conf.type3))) return true;
                        }
                        return false;
                    }
                    else
                    {
                        var data = _main_info.CooperaMgr.GetData(conf.type2);
                        if (data == null) return false;
                        return CheckCond(conf, data.CondValue((Value9_IDType)conf.type3));
                    }
            }
            // A type1 outside the handled ValueType cases fails the condition.
            return false;
        }

        /// <summary>
        /// 检查参数
        /// </summary>
        private bool CheckCond(ThingCond conf, long value)
        {
            // Example: compare 大于等于 with value 3 passes for a level of 5 and fails for 2. Any
            // compare code outside the six cases fails, and int inputs widen to long here.
            switch ((CompareType)conf.compare)
            {
                case CompareType.大于:
                    return value > conf.value;
                case CompareType.大于等于:
                    return value >= conf.value;
                case CompareType.等于:
                    return value == conf.value;
                case CompareType.不等于:
                    return value != conf.value;
                case CompareType.小于:
                    return value < conf.value;
                case CompareType.小于等于:
                    return value <= conf.value;
            }
            return false;
        }        
    }
}
