// Stand-in for Xamarin.Essentials: platform init, main thread, browser/launcher, connectivity, storage, device info.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        static readonly List<string> opened = new List<string>();

        public static IReadOnlyList<string> OpenedUris => opened;

        /// <summary>
        /// On Android, Essentials' Init takes the activity and only sets up platform hooks; this
        /// parameterless one instead empties recorded URIs, preferences and secure storage and
        /// resets connectivity to Internet.
        /// </summary>
        public static void Init()
        {
            lock (opened) opened.Clear();
            Preferences.values.Clear();
            SecureStorage.values.Clear();
            Connectivity.NetworkAccess = NetworkAccess.Internet;
        }

        /// <summary>
        /// Nothing is launched: Browser and Launcher calls only append the URI to OpenedUris and
        /// complete at once.
        /// </summary>
        internal static Task Open(string uri)
        {
            lock (opened) opened.Add(uri);
            return Task.CompletedTask;
        }
    }

    public enum BrowserLaunchMode { SystemPreferred, External }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; }
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) => Platform.Open(uri);
        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode) => Platform.Open(uri.OriginalString);
        public static Task OpenAsync(string uri, BrowserLaunchOptions options) => Platform.Open(uri);
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri) => Platform.Open(uri);
        public static Task OpenAsync(Uri uri) => Platform.Open(uri.OriginalString);
    }

    public static class Clipboard
    {
        static string text;

        public static Task SetTextAsync(string text)
        {
            Clipboard.text = text;
            return Task.CompletedTask;
        }
    }

    public enum NetworkAccess { None, Internet }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    public static class Preferences
    {
        internal static readonly ConcurrentDictionary<string, string> values = new ConcurrentDictionary<string, string>();

        public static void Set(string key, string value) => values[key] = value;
    }

    public static class SecureStorage
    {
        internal static readonly ConcurrentDictionary<string, string> values = new ConcurrentDictionary<string, string>();

        public static Task<string> GetAsync(string key) => Task.FromResult(values.TryGetValue(key, out var v) ? v : null);

        public static Task SetAsync(string key, string value)
        {
            values[key] = value;
            return Task.CompletedTask;
        }

        public static bool Remove(string key) => values.TryRemove(key, out _);
    }

    public static class VersionTracking
    {
        public static string CurrentVersion => "1.0";
        public static string CurrentBuild => "1";
    }

    public readonly struct DevicePlatform
    {
        readonly string name;

        DevicePlatform(string name) => this.name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public override bool Equals(object obj) => obj is DevicePlatform p && p.name == name;
        public override int GetHashCode() => name?.GetHashCode() ?? 0;
        public static bool operator ==(DevicePlatform a, DevicePlatform b) => a.name == b.name;
        public static bool operator !=(DevicePlatform a, DevicePlatform b) => a.name != b.name;
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
        public static string Model => "Phone stand-in";
        public static Version Version => new Version(10, 0);
    }

    public static class Permissions
    {
    }
}
