// Stand-in switch for the ad network stand-ins (stubs/Sdk): the host's `ad click` command sets ClickNext, so the next shown test ad reports a click before it closes; that show resets it.
namespace UnityEngine
{
    public static class AdTest
    {
        public static bool ClickNext;
    }
}
