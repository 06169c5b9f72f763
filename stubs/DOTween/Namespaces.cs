// Stand-in for the DOTween namespaces the game only imports. Empty namespaces are not visible across
// assemblies, so this file must also be compiled into the game library (see the csproj).
namespace DG.Tweening.Core { }
namespace DG.Tweening.Core.Easing { }
namespace DG.Tweening.Plugins.Options { }
namespace DG.Tweening.Plugins.Core.PathCore { }
