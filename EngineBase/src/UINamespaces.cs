// Namespaces the workbench files import without using a type of them yet.
namespace EngineBase.Controls.DockManage { }
namespace EngineBase.Controls.Extends { }
namespace EngineBase.Controls.FrameworkControls { }
namespace EngineBase.Controls.MapControl { }
namespace EngineBase.Plugin { }
namespace EngineBase.Services.Plugins { }
namespace EngineBase.Themes { }
