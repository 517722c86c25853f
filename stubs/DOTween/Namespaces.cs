// Stand-in for the DOTween library: the DG.Tweening.Core, .Plugins and .Plugins.Options namespaces the game names.
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins
{
    // Placeholder so `using DG.Tweening.Plugins;` compiles; the game uses nothing from it.
    internal static class PluginsPlaceholder { }
}

namespace DG.Tweening.Plugins.Options
{
    // Placeholder so `using DG.Tweening.Plugins.Options;` compiles; the game uses nothing from it.
    internal static class OptionsPlaceholder { }
}
