// Stand-in for DOTween (DG.Tweening) and Prime31's P31RestKit: the scripts import these namespaces
// and call nothing in them.
namespace DG.Tweening
{
	internal static class DOTween { }
}

namespace P31RestKit
{
	internal static class P31 { }
}
