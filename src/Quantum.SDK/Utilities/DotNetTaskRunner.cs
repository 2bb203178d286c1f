/*
 * Runs a batch of delegates on the .NET thread pool and tracks completion with one flag per
 * delegate. PollForComplete and WaitForComplete check those flags. Schedule must be called before
 * waiting.
 */
using Photon.Deterministic;
using System;
using System.Threading;

namespace Quantum {
  public class DotNetTaskRunner : IDeterministicPlatformTaskRunner {
    /// <summary>
    /// Holds a fixed 128 entries, one completion flag per delegate index.
    /// </summary>
    bool[] _done = new bool[128];

    int _length;

    public void Schedule(System.Action[] delegates) {

      _length = delegates.Length;

      // The flags are cleared and fenced before queuing, so workers and pollers never see a stale
      // true left from the previous batch.
      Array.Clear(_done, 0, _done.Length);

      Thread.MemoryBarrier();

      for (int i = 0; i < delegates.Length; i++) {
        ThreadPool.QueueUserWorkItem(Wrap(i, delegates[i]));
      }
    }

    public void WaitForComplete() {
      SpinWait.SpinUntil(PollForComplete);
    }

    public bool PollForComplete() {
      for (int i = 0; i < _length; i++) {
        if (Volatile.Read(ref _done[i]) == false) {
          return false;
        }
      }
      return true;
    }

    private WaitCallback Wrap(int index, Action callback) => (_) => {
      try {
        callback();
      } catch (Exception exn) {
        Log.Exception(exn);
      } finally {
        // The flag is set in finally, so a delegate that throws still counts as done and waiting
        // can end.
        Volatile.Write(ref _done[index], true);
      }
    };

    public void Dispose() {
    }
  }
}
