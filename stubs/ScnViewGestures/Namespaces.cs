// Stand-in for ScnViewGestures.Forms: the root namespace 001 names in `using ScnViewGestures;` without using any type from it.
// It holds one internal marker so the using resolves; dropping those using lines in 001 makes this file unneeded.
namespace ScnViewGestures { internal static class UsedOnlyInUsing { } }
