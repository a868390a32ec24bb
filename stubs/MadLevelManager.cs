// Stand-in for the MadLevelManager namespace that ApplovinAds imports; none of it is used, but a
// namespace reaches another assembly only through a type in it.
namespace MadLevelManager
{
	internal static class Placeholder { }
}
