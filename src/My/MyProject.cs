/*
 * Exposes one shared ConsoleApplicationBase instance, created once when this class initializes.
 */
using Microsoft.VisualBasic.ApplicationServices;

namespace smupdate.My
{
    internal static class MyProject
    {
        public static readonly ConsoleApplicationBase Application = new ConsoleApplicationBase();
    }
}
