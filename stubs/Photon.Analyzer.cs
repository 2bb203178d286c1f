// Stand-in for the Photon Quantum engine: the analyzer namespace that the generated files import.
namespace Photon.Analyzer { }
