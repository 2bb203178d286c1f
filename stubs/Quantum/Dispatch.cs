// Stand-in for the Photon Quantum engine: callbacks, events and their dispatchers.
namespace Quantum {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Photon.Deterministic;

  public abstract class DispatcherBase {
    readonly Dictionary<Type, Int32> _ids;
    readonly List<Action<Object>>[] _handlers;

    protected DispatcherBase(Dictionary<Type, Int32> ids) {
      _ids = ids;
      _handlers = new List<Action<Object>>[ids.Values.Max() + 1];
      for (var i = 0; i < _handlers.Length; ++i) {
        _handlers[i] = new List<Action<Object>>();
      }
    }

    /// <summary>
    /// Handlers here cannot be removed and take no listener object, unlike Quantum's dispatcher,
    /// whose Subscribe returns a subscription that can be unsubscribed.
    /// </summary>
    public void Subscribe<T>(Action<T> handler) {
      _handlers[_ids[typeof(T)]].Add(e => handler((T)e));
    }

    protected Boolean InvokeMeta(Int32 id, Object e) {
      var handlers = _handlers[id].ToArray();
      foreach (var handler in handlers) {
        handler(e);
      }
      return handlers.Length > 0;
    }

    protected Boolean HasAnyActiveListeners(Int32 id, Object e) {
      return _handlers[id].Count > 0;
    }
  }

  public abstract class CallbackBase {
    protected CallbackBase(Int32 id, IDeterministicGame game) {
      ID = id;
      Game = game;
    }

    public Int32 ID { get; }
    public IDeterministicGame Game { get; }
  }

  public interface ICallbackDispatcher {
    Boolean Publish(CallbackBase e);
  }

  [Flags]
  public enum EventFlags {
    Server = 1 << 0,
    Client = 1 << 1,
    Synced = 1 << 2,
  }

  public struct EventKey {
    public Int32 Tick;
    public Int32 Id;
  }

  public abstract class EventBase {
    protected EventBase(Int32 id, EventFlags flags) {
      Id = id;
    }

    public Int32 Id { get; }
    public Int32 Tick { get; set; }
    public IDeterministicGame Game { get; set; }
  }

  public interface IEventDispatcher {
    Boolean Publish(EventBase e);
  }
}
