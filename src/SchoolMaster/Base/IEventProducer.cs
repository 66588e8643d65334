/*
 * Keeps EventTrigger<T> objects under string names, with register, lookup and unregister, plus
 * Reset.
 */
namespace SchoolMaster.Base
{
    /// <summary>
    /// 事件生产器
    /// </summary>
    public interface IEventProducer<T>
    {
        void Reset();

        EventTrigger<T> GetEventTrigger(string name);

        void RegisterTrigger(string name, EventTrigger<T> trigger);

        void UnRegisterTrigger(string name);
    }
}
