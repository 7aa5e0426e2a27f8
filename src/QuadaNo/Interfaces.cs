namespace QuadaNo
{
    /// <summary>
    /// An event the caller hands to EventManager; its type string picks the listeners.
    /// </summary>
    public interface IEvent
    {
        string GetEventType();
    }

    public interface IManager
    {
        void Initialize(QuarevikObject configParam);
        void Reset();
    }

    public interface IObject
    {
        void Release();
    }
}
