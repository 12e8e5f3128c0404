using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace AndroidHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = null;
            var intent = new List<string>();
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else intent.Add(args[i]);
            }
            var device = new Device(data ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".norbevio"), Console.Out);
            device.Launch(intent.ToArray());
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    var typed = line;
                    device.Post(() => device.Run(typed));
                }
                device.Post(() => device.Run("quit"));
            }) { IsBackground = true }.Start();
            while (!device.Quit)
            {
                device.Pump(TimeSpan.FromSeconds(1));
            }
            return 0;
        }
    }
}
