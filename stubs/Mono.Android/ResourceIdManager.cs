// Stand-in for Mono.Android: the resource id hook that the generated Resource designer calls.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
