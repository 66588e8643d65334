using System.Collections;
using UnityEngine;

/// <summary>
/// 任务服务: runs coroutine tasks on a host object that lives and dies with the scene that made
/// it. A task is created stopped unless asked to start; it can be paused and continued, and
/// reports through its finish handler whether it was stopped by hand (true) or ran to its end
/// (false).
/// </summary>
public class TaskService : MonoBehaviour
{
    public delegate IEnumerator TaskRoutine();
    public delegate void FinishedHandler(bool manual);

    private static TaskService _instance;
    public static TaskService Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject host = new GameObject("TaskService");
                _instance = host.AddComponent<TaskService>();
            }
            return _instance;
        }
    }

    public Task CreateTask(TaskRoutine routine, FinishedHandler finish, bool autoStart)
    {
        Task task = new Task(this, routine, finish);
        if (autoStart)
        {
            task.Start();
        }
        return task;
    }

    void OnDestroy()
    {
        if (_instance == this) { _instance = null; }
    }

    public class Task
    {
        private TaskService _host;
        private TaskRoutine _routine;
        private FinishedHandler _finish;
        private Coroutine _coroutine;
        private bool _running;
        private bool _paused;

        public Task(TaskService host, TaskRoutine routine, FinishedHandler finish)
        {
            _host = host;
            _routine = routine;
            _finish = finish;
        }

        public bool Running { get { return _running; } }
        public bool Paused { get { return _paused; } }

        /// <summary>
        /// 开始: starts the routine afresh; a running task is left as it is.
        /// </summary>
        public void Start()
        {
            if (_running) { return; }
            _running = true;
            _paused = false;
            _coroutine = _host.StartCoroutine(Run());
        }

        public void Pause()
        {
            _paused = true;
        }

        public void Conti()
        {
            _paused = false;
        }

        public void Stop()
        {
            if (!_running) { return; }
            _running = false;
            _paused = false;
            if (_coroutine != null)
            {
                _host.StopCoroutine(_coroutine);
                _coroutine = null;
            }
            if (_finish != null) { _finish(true); }
        }

        private IEnumerator Run()
        {
            IEnumerator work = _routine();
            while (true)
            {
                if (_paused)
                {
                    yield return null;
                    continue;
                }
                if (!work.MoveNext()) { break; }
                yield return work.Current;
            }
            _running = false;
            _coroutine = null;
            if (_finish != null) { _finish(false); }
        }
    }
}
