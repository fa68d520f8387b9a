// The console host: plays the Unity player's part. It builds the scenes, owns the frame loop, turns typed
// commands into input and prints what the screen would show. Usage:
//   dotnet run --project host [-- --data DIR] [--screen WxH] [--previewer]
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = "data";
            int width = 720, height = 1280;
            bool previewer = false;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--data": data = args[++i]; break;
                    case "--screen":
                        var wh = args[++i].Split('x');
                        width = int.Parse(wh[0]); height = int.Parse(wh[1]);
                        break;
                    case "--previewer": previewer = true; break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            var host = new GameHost(data, width, height, previewer);
            string line;
            while (!host.Ended && (line = Console.ReadLine()) != null) host.Execute(line);
            if (!host.Ended) host.Execute("quit");
            return 0;
        }
    }
}
