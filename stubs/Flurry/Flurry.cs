// Stand-in for the Flurry analytics service: sends nothing, prints what it was asked.
using System;

namespace Analytics
{
    public class Flurry
    {
        public static Flurry Instance { get; } = new Flurry();

        public void StartSession(string iOSApiKey, string androidApiKey)
        {
            Console.WriteLine("[analytics] session started");
        }
    }
}
