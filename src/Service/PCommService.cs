/*
 * Holds the process-wide server location. Login sets it to Remote, and LoginService.EndService
 * acts only when it is Remote.
 */
using PrinoVio.APISdk.Utils;
using PrinoVio.Enumeration;

namespace PrinoVio.Service
{
    internal static class PCommService
    {
        public static EnumerationServerLoc ServerLoc = EnumerationServerLoc.Remote;

        public static void InitService(string[] StartArgs, int TestSeconds)
        {
            ServerLoc = EnumerationServerLoc.Remote;
        }

        public static void EndService()
        {
        }
    }
}
