/*
 * Handlers of type EventHandler<T> are registered, fetched and unregistered by string name, while
 * EventInfo records are allocated, released, appended and removed.
 */
namespace SchoolMaster.Base
{
    /// <summary>
    /// 事件管理器
    /// </summary>
    public interface IEventManager<T>
    {
        void Reset();

        EventInfo AllocEvent();

        void DelocEvent(EventInfo info);

        void AppendEvent(EventInfo info);

        EventInfo RemoveEvent();

        EventHandler<T> GetEventHandler(string name);

        void RegisterHandler(string name, EventHandler<T> handler);

        void UnRegisterHandler(string name);
    }
}
