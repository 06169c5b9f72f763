// Stand-in for other vendors' namespaces the game only imports. Empty namespaces are not visible across
// assemblies, so this file must also be compiled into the game library (see the csproj).
namespace DarkTonic.MasterAudio { }
namespace CodeStage.AntiCheat.ObscuredTypes { }
namespace Kit { }
namespace Game.Patterns { }
namespace GMG { }
namespace Sdk.Common { }
namespace LS_Core { }
namespace CamControl { }
namespace AttributeTool { }
namespace Spine.Unity { }
