/*
 * Carries a generated task profiler report, in Report, to callback listeners, with no further
 * behavior.
 */
namespace Quantum {
  using System;
  using Quantum.Profiling;

  public sealed class CallbackTaskProfilerReportGenerated : QuantumGame.CallbackBase {

    public ProfilerContextData Report;

    internal CallbackTaskProfilerReportGenerated(QuantumGame game) : base((Int32)CallbackId.TaskProfilerReportGenerated, game) { }

    public const Int32 ID = 18;
  }
}
