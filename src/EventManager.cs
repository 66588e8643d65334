using System.Collections;
using System.Collections.Generic;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;

/// <summary>
/// 事件管理器: a pooled queue of events and the handlers registered by name. Start shows the
/// queued events one at a time; an event its handler keeps (a popup) holds the queue until the
/// handler hands it back through DelocEvent, and the next one shows on the next frame.
/// </summary>
public class EventManager : IEventManager<SchoolData>
{
    private StageManager _stage;
    private Stack<EventInfo> _pool = new Stack<EventInfo>();
    private Queue<EventInfo> _queue = new Queue<EventInfo>();
    private Dictionary<string, EventHandler<SchoolData>> _handlers = new Dictionary<string, EventHandler<SchoolData>>();
    //当前事件
    private EventInfo _current;
    private bool _running;
    private bool _dispatching;

    public EventManager(StageManager stage)
    {
        _stage = stage;
    }

    public int Count { get { return _queue.Count; } }
    public EventInfo Current { get { return _current; } }

    /// <summary>
    /// 初始化: after a school is loaded or created; the queue starts empty and every handler
    /// reads its form row.
    /// </summary>
    public void Init()
    {
        Reset();
        foreach (var handler in _handlers.Values)
        {
            handler.Init();
        }
    }

    public void Reset()
    {
        _running = false;
        _current = null;
        while (_queue.Count > 0)
        {
            DelocEvent(_queue.Dequeue());
        }
        foreach (var handler in _handlers.Values)
        {
            handler.Reset();
        }
    }

    public void Start()
    {
        _running = true;
        Dispatch();
    }

    public void Stop()
    {
        _running = false;
    }

    public EventInfo AllocEvent()
    {
        return _pool.Count > 0 ? _pool.Pop() : new EventInfo();
    }

    public void DelocEvent(EventInfo info)
    {
        if (info == null) { return; }
        info.Reset();
        info.name = string.Empty;
        _pool.Push(info);
        //下一帧再分发: the handler still clears its own reference after this returns
        if (info == _current)
        {
            _current = null;
            if (_running && _stage.gameObject.activeInHierarchy)
            {
                _stage.StartCoroutine(DispatchLater());
            }
        }
    }

    private IEnumerator DispatchLater()
    {
        yield return null;
        Dispatch();
    }

    public void AppendEvent(EventInfo info)
    {
        if (info == null) { return; }
        _queue.Enqueue(info);
    }

    public EventInfo RemoveEvent()
    {
        return _queue.Count > 0 ? _queue.Dequeue() : null;
    }

    /// <summary>
    /// 是否等待中: an event of the name waits in the queue or is shown.
    /// </summary>
    public bool Pending(string name)
    {
        if (_current != null && _current.name == name) { return true; }
        foreach (EventInfo info in _queue)
        {
            if (info.name == name) { return true; }
        }
        return false;
    }

    public EventHandler<SchoolData> GetEventHandler(string name)
    {
        EventHandler<SchoolData> handler;
        return _handlers.TryGetValue(name, out handler) ? handler : null;
    }

    public void RegisterHandler(string name, EventHandler<SchoolData> handler)
    {
        _handlers[name] = handler;
    }

    public void UnRegisterHandler(string name)
    {
        _handlers.Remove(name);
    }

    /// <summary>
    /// 分发事件: hands queued events to their handlers until one is kept; an event with no
    /// handler is dropped, and so is a must trigger's copy queued again before its popup was
    /// finished (the key already stands in Mtrigg or Ytrigg).
    /// </summary>
    private void Dispatch()
    {
        if (_dispatching) { return; }
        _dispatching = true;
        while (_running && _current == null && _queue.Count > 0)
        {
            EventInfo info = RemoveEvent();
            EventHandler<SchoolData> handler = GetEventHandler(info.name);
            if (handler == null)
            {
                UnityEngine.Debug.LogError("no handler for event " + info.name);
                DelocEvent(info);
                continue;
            }
            //必达事件本期已完成
            TriggFixed fixd;
            if (ConfManager.Instance.TriggFixeds.TryGetValue(info.name, out fixd) && fixd.must != 0
                && (fixd.month < 0 ? _stage.School.Mtrigg : _stage.School.Ytrigg).Exist(info.name))
            {
                DelocEvent(info);
                continue;
            }
            _current = info;
            if (!handler.Handle(info))
            {
                _current = null;
            }
        }
        _dispatching = false;
    }
}
