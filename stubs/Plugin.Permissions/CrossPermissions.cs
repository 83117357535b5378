// Stand-in for Plugin.Permissions (+ .Abstractions): runtime permissions on the stand-in device, whose user grants every request.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new PermissionsImplementation();
    }

    public sealed class PermissionsImplementation : IPermissions
    {
        public static PermissionsImplementation Current => (PermissionsImplementation)CrossPermissions.Current;

        /// <summary>The Android head forwards the answers here; the stand-in's requests were answered when made.</summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults) { }

        // What the user answered so far; a permission never asked for is Unknown.
        readonly Dictionary<Permission, PermissionStatus> answers = new Dictionary<Permission, PermissionStatus>();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            lock (answers)
                return Task.FromResult(answers.TryGetValue(permission, out var status) ? status : PermissionStatus.Unknown);
        }

        // A rationale is due only after the user refused once; the stand-in user never refuses.
        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
        {
            return Task.FromResult(false);
        }

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            lock (answers)
                foreach (var permission in permissions)
                    results[permission] = answers[permission] = PermissionStatus.Granted;
            return Task.FromResult(results);
        }
    }
}

namespace Plugin.Permissions.Abstractions
{
    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }

    public enum Permission { Camera, Microphone, Photos }

    public enum PermissionStatus { Unknown, Granted }
}
