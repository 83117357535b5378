// Stand-in for ImageTools: the namespaces 001 names in `using` lines without using any type from them.
// Each holds one internal marker so the using resolves; dropping those using lines in 001 makes this file unneeded.
namespace ImageTools { internal static class UsedOnlyInUsing { } }
namespace ImageTools.Controls { internal static class UsedOnlyInUsing { } }
namespace ImageTools.Filtering { internal static class UsedOnlyInUsing { } }
