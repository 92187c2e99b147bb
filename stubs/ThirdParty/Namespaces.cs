// Stand-in for the namespaces the scripts import but call nothing from (messaging, module and tween internals).
namespace SuperMaxim.Messaging
{
}

namespace UnityModule
{
}

namespace DG.Tweening.Core
{
}

namespace DG.Tweening.Plugins.Options
{
}
