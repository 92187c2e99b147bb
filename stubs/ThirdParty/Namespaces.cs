// Stand-in for the namespaces the scripts import but call nothing from (messaging, module and tween internals).
namespace SuperMaxim.Messaging
{
	internal class MessagingPlaceholder
	{
	}
}

namespace UnityModule
{
	internal class UnityModulePlaceholder
	{
	}
}

namespace DG.Tweening.Core
{
	internal class TweeningCorePlaceholder
	{
	}
}

namespace DG.Tweening.Plugins.Options
{
	internal class TweeningOptionsPlaceholder
	{
	}
}
