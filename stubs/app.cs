// Stand-in for the application that smupdate downloads and launches.
internal static class App
{
    public static void Main()
    {
        System.Console.WriteLine("Application started.");
    }
}
