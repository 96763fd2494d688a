/*
 * Sends usage events to App Center Analytics and handled errors to App Center Crashes. Each record
 * is stamped with the UTC time in Unix seconds and with the device model and OS version.
 * Navigation tracking flattens Prism navigation parameters into string pairs and then goes through
 * the same event path as any other event. Error reports also carry the class and method names, and
 * the user's name when AppConfig.UserProfile holds a first or last name.
 */
using ZendeRia.Utilities;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;

namespace ZendeRia.Logger
{
    public static class AppLogger
    {
        public static void TrackNavigation(string className, string methodName, INavigationParameters parameters)
        {
            TrackEvent(className, methodName, BuildNavigationLog(parameters));
        }

        public static IDictionary<string, string> BuildNavigationLog(INavigationParameters parameters)
        {
            var log = new Dictionary<string, string>();
            // When a key repeats among the parameters, the last value for it is the one kept.
            foreach (var p in parameters)
            {
                // A null value is logged as an empty string.
                var value = p.Value == null ? string.Empty : p.Value.ToString();
                // Add an entry or overwrite the existing entry.
                if (log.ContainsKey(p.Key))
                {
                    log[p.Key] = value;
                }
                else
                {
                    log.Add(p.Key, value);
                }
            }

            return log;
        }
        /// <summary>
        /// The standard keys are added to the dictionary the caller passed, so that dictionary is
        /// changed. Dictionary.Add throws ArgumentException if it already holds one of these keys.
        /// </summary>
        public static void TrackEvent(string className, string methodName, IDictionary<string, string> properties = null)
        {
            if (properties == null)
            {
                properties = new Dictionary<string, string>();
            }

            properties.Add(AppLoggerKeys.CurrentTime, DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
            properties.Add(AppLoggerKeys.DeviceId, " ");
            properties.Add(AppLoggerKeys.DeviceInfo, $"{DeviceInfo.Model} - {DeviceInfo.Version}");

            // The event name joins the class and method names with a dot, so "Page" and "Load"
            // give "Page.Load".
            Analytics.TrackEvent($"{className}.{methodName}", properties);
        }

        public static void TrackException(string className, string methodName, Exception exception)
        {
            var errorProperties = new Dictionary<string, string>();
            errorProperties.Add(AppLoggerKeys.CurrentTime, DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
            errorProperties.Add(AppLoggerKeys.DeviceId, " ");
            errorProperties.Add(AppLoggerKeys.DeviceInfo, $"{DeviceInfo.Model} - {DeviceInfo.Version}");
            errorProperties.Add(AppLoggerKeys.ClassName, className);
            errorProperties.Add(AppLoggerKeys.MethodName, methodName);
            // UserName is added only when a profile exists and at least one name part is non-null.
            if (AppConfig.UserProfile != null)
            {
                if (AppConfig.UserProfile.FirstName != null || AppConfig.UserProfile.LastName != null)
                {
                    // A null part concatenates as empty, so FirstName "A" with a null LastName
                    // gives "A ".
                    errorProperties.Add(AppLoggerKeys.UserName, AppConfig.UserProfile.FirstName + " " + AppConfig.UserProfile.LastName);
                }
            }

            Crashes.TrackError(exception, errorProperties);
        }

    }
}
