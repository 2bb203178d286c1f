/*
 * Never runs scheduled delegates, and polling always reports completion, so waiting returns
 * immediately.
 */
using Photon.Deterministic;
using System;

namespace Quantum {
  public class InactiveTaskRunner : IDeterministicPlatformTaskRunner {

    public void Schedule(System.Action[] delegates) {

    }

    public void WaitForComplete() {
    }

    public bool PollForComplete() {
      return true;
    }

    public void Dispose() {
    }
  }
}
