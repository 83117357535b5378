// Stand-in for XLabs (XLabs.Core/.Forms/.Platform/.Serialization): the namespaces 001 names in `using` lines without using any type from them.
// Each holds one internal marker so the using resolves; dropping those using lines in 001 makes this file unneeded.
namespace XLabs { internal static class UsedOnlyInUsing { } }
namespace XLabs.Forms.Mvvm { internal static class UsedOnlyInUsing { } }
namespace XLabs.Forms.Services { internal static class UsedOnlyInUsing { } }
namespace XLabs.Platform.Services.Media { internal static class UsedOnlyInUsing { } }
namespace XLabs.Serialization { internal static class UsedOnlyInUsing { } }
namespace XLabs.Serialization.JsonNET { internal static class UsedOnlyInUsing { } }
