// The start: a console program that stands in for Unity's player on the phone. It opens the first
// scene, runs the frame loop and takes typed input, one command a line (see README.md).
using System;

namespace PhonePlayer
{
    public static class Program
    {
        public static int Main()
        {
            var player = new GamePlayer(Console.Out);
            player.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!player.Execute(line)) break;
            return 0;
        }
    }
}
