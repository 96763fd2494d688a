/*
 * Groups string key constants. ClassName, MethodName and UserName contain spaces, so any text
 * matched against them must include the spaces.
 */
namespace ZendeRia.Logger
{
    public struct AppLoggerKeys
    {
        public const string CurrentTime = "CurrentTime";
        public const string DeviceId = "DeviceId";
        public const string DeviceInfo = "DeviceInfo";
        public const string ClassName = "Class Name";
        public const string MethodName = "Method Name";
        public const string UserName = "User Name";
    }
}
