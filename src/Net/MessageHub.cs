/*
 * Routes server pushes by action name. The first call to GetPortByAction for an action creates its
 * Port, and later calls return that same Port, so the code that subscribes and the code that
 * dispatches share one handler list per action string. NetApi is a lazily created singleton that
 * only exposes the update URL from settings.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Server pushes, one port per action; each port hands a push to its handlers.
/// </summary>
public class MessageHub
{
    public class Port
    {
        /// <summary>
        /// This is a multicast delegate. Adding the same handler twice makes it run twice per
        /// dispatch, and each removal takes off one instance.
        /// </summary>
        event Action<object> _handlers;

        public void AddEvent(Action<object> handler)
        {
            _handlers += handler;
        }

        public void RemoveEvent(Action<object> handler)
        {
            _handlers -= handler;
        }

        public void Dispatch(object data)
        {
            // Dispatch does nothing if no handler was ever added or every handler has been
            // removed.
            if (_handlers != null)
                _handlers(data);
        }
    }

    static MessageHub _inst;

    public static MessageHub inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new MessageHub();
            }
            return _inst;
        }
    }

    Dictionary<string, Port> _ports = new Dictionary<string, Port>();

    public Port GetPortByAction(string action)
    {
        Port port;
        // An unknown action gets an empty port that is stored, so a handler can subscribe before
        // any push for that action arrives.
        if (!_ports.TryGetValue(action, out port))
        {
            port = new Port();
            _ports[action] = port;
        }
        return port;
    }
}

public class NetApi
{
    static NetApi _inst;

    public static NetApi inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new NetApi();
            }
            return _inst;
        }
    }

    /// <summary>
    /// Where the build's update is downloaded, from the settings.
    /// </summary>
    public string UpdateURL
    {
        get { return SettingReader.Instance.GetUpdateURL(); }
    }
}
