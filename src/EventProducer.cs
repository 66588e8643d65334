using System.Collections.Generic;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;

/// <summary>
/// 事件生成器: once a game day runs the registered triggers whose day has come. A trigger with a
/// trigg_fixed row works on its date (month below 0: every month; year 0: every year); with must
/// set it works again each later day of that month or year until its popup is finished (the key
/// stands in Mtrigg or Ytrigg). A trigger with a trigg_rand1 row works when a countdown of
/// dw_days..up_days days runs out, in the months of action (all when empty). Any other trigger
/// works every day and checks its own conditions, but not while an event of its name still waits
/// (else a condition that holds until the popup is answered would queue it again each day).
/// </summary>
public class EventProducer : IEventProducer<SchoolData>
{
    private StageManager _stage;
    private Dictionary<string, EventTrigger<SchoolData>> _triggers = new Dictionary<string, EventTrigger<SchoolData>>();
    //随机倒计时
    private Dictionary<string, int> _countdowns = new Dictionary<string, int>();

    public EventProducer(StageManager stage)
    {
        _stage = stage;
    }

    public void Init()
    {
        _countdowns.Clear();
        foreach (var trigger in _triggers.Values)
        {
            trigger.Init();
        }
    }

    public void Reset()
    {
        _countdowns.Clear();
        foreach (var trigger in _triggers.Values)
        {
            trigger.Reset();
        }
    }

    public EventTrigger<SchoolData> GetEventTrigger(string name)
    {
        EventTrigger<SchoolData> trigger;
        return _triggers.TryGetValue(name, out trigger) ? trigger : null;
    }

    public void RegisterTrigger(string name, EventTrigger<SchoolData> trigger)
    {
        _triggers[name] = trigger;
    }

    public void UnRegisterTrigger(string name)
    {
        _triggers.Remove(name);
    }

    /// <summary>
    /// 每日工作
    /// </summary>
    public void Work()
    {
        foreach (var pair in _triggers)
        {
            if (IsDue(pair.Key))
            {
                pair.Value.Work();
            }
        }
    }

    /// <summary>
    /// 是否触发
    /// </summary>
    public bool IsDue(string name)
    {
        ConfManager conf = ConfManager.Instance;
        SchoolData school = _stage.School;
        ITimeManager time = school.TimeMgr;
        TriggFixed fixd;
        if (conf.TriggFixeds.TryGetValue(name, out fixd))
        {
            if (fixd.year > 0 && fixd.year != time.CurrentYear)
            {
                return false;
            }
            if (fixd.month < 0)
            {
                if (time.CurrentDay == fixd.day) { return true; }
                return fixd.must != 0 && time.CurrentDay > fixd.day && !school.Mtrigg.Exist(name);
            }
            if (time.CurrentMonth == fixd.month && time.CurrentDay == fixd.day) { return true; }
            bool passed = time.CurrentMonth > fixd.month || (time.CurrentMonth == fixd.month && time.CurrentDay > fixd.day);
            return fixd.must != 0 && passed && !school.Ytrigg.Exist(name);
        }
        TriggRand1 rand;
        if (conf.TriggRand1s.TryGetValue(name, out rand))
        {
            if (rand.action.Count > 0 && !rand.action.Contains(time.CurrentMonth))
            {
                return false;
            }
            int left;
            if (!_countdowns.TryGetValue(name, out left))
            {
                left = UnityEngine.Random.Range(rand.dw_days, rand.up_days + 1);
            }
            left--;
            if (left > 0)
            {
                _countdowns[name] = left;
                return false;
            }
            _countdowns.Remove(name);
            return true;
        }
        //同名事件还在等待时不再触发
        return !_stage.EventMgr.Pending(name);
    }
}
