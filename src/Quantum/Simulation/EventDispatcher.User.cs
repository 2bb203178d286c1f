/*
 * Dispatches each event to listeners of the root EventBase, then of every ancestor event type,
 * then of the event's own type.
 */
namespace Quantum  {
  using System;
  using System.Collections.Generic;
  using static Quantum.Frame.FrameEvents;

  public class EventDispatcher : DispatcherBase, IEventDispatcher {
    /// <summary>
    /// Slot 0 is EventBase and generated event type i takes slot i+1, so an event with id n is
    /// dispatched at slot n+1.
    /// </summary>
    private static Dictionary<Type, Int32> GetEventTypes() {
      var dictionary = new Dictionary<Type, Int32>();
      dictionary.Add(typeof(EventBase), 0);
      for (int i = 0; i < EVENT_TYPE_COUNT; ++i) {
        dictionary.Add(GetEventType(i), i + 1);
      }
      return dictionary;
    }

    public EventDispatcher() : base(GetEventTypes()) {
    }

    public unsafe Boolean Publish(EventBase e) {
      Int32 relevant_events_count = 0;
      Int32 id = e.Id;
      while (id >= 0) {
        ++relevant_events_count;
        id = GetParentEventID(id);
      }
      int* relevant_events = stackalloc int[relevant_events_count];
      id = e.Id;
      int index = 0;
      while (id >= 0) {
        relevant_events[index] = id;
        id = GetParentEventID(id);
        ++index;
      }
      Boolean flag = false;
      int event_index = 0;
      // Invokes slot 0, then reads the child-first chain backwards. Example: id 5 with parent 2
      // gives the chain [5, 2] and invokes slots 0, 3, 6.
      for (; ; ) {
        flag |= InvokeMeta(event_index, e);
        if (--relevant_events_count < 0) {
          break;
        }
        event_index = relevant_events[relevant_events_count] + 1;
      }
      return flag;
    }
  }
}
