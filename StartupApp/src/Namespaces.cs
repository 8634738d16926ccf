// Namespaces Start.cs imports, whose types are not part of this program.
namespace EngineBase.Features.OtherManager { }
namespace EngineBase.GUI.Commands { }
namespace EngineBase.Shell.Commands { }
namespace EngineBase.Shell.FuncWrapper { }
