// The device console: starts Sidekick on the device stand-in as Android would and reads one
// command a line from standard input, printing the screen after each.
//   dotnet run --project stubs/Device -- --data DIR
using System;
using System.IO;
using Android.Emulator;

namespace Sidekick.Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var index = Array.IndexOf(args, "--data");
            var data = Path.GetFullPath(index >= 0 && index + 1 < args.Length ? args[index + 1] : "device-data");
            Directory.CreateDirectory(data);
            // The app keeps its files under its personal folder, the device's data folder.
            Environment.SetEnvironmentVariable("HOME", data);
            Android.Emulator.Device.Start(typeof(RalviNia.Pda.Sidekick.Resource).Assembly, data);
            Android.Emulator.Device.WaitIdle();
            Console.WriteLine(Android.Emulator.Device.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line == "quit") break;
                Console.WriteLine("> " + line);
                try
                {
                    Execute(line);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("error: " + ex.Message);
                }
                Android.Emulator.Device.WaitIdle();
                Console.WriteLine(Android.Emulator.Device.Screen());
            }
            Android.Emulator.Device.Shutdown();
            return 0;
        }

        // Runs one console command: type ID TEXT, click ID, item ID N, select ID N, check ID, menu ID,
        // button positive|negative|neutral|N, back, scan TEXT, photo FILE, stroke ID, notification N,
        // wait, screen.
        public static void Execute(string line)
        {
            var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            var rest = line.Length > parts[0].Length ? line.Substring(parts[0].Length + 1) : "";
            switch (parts[0])
            {
                case "type": Android.Emulator.Device.Type(parts[1], parts.Length > 2 ? parts[2] : ""); break;
                case "click": Android.Emulator.Device.Click(parts[1]); break;
                case "item": Android.Emulator.Device.Item(parts[1], int.Parse(parts[2])); break;
                case "select": Android.Emulator.Device.Select(parts[1], int.Parse(parts[2])); break;
                case "check": Android.Emulator.Device.Check(parts[1]); break;
                case "menu": Android.Emulator.Device.Menu(parts[1]); break;
                case "button": Android.Emulator.Device.Button(parts[1]); break;
                case "back": Android.Emulator.Device.Back(); break;
                case "scan": Android.Emulator.Device.Scan(rest); break;
                case "photo": Android.Emulator.Device.Photo(Path.GetFullPath(rest)); break;
                case "stroke": Android.Emulator.Device.Stroke(parts[1]); break;
                case "notification": Android.Emulator.Device.OpenNotification(int.Parse(parts[1])); break;
                case "wait": case "screen": break;
                default: throw new ArgumentException("unknown command " + parts[0]);
            }
        }
    }
}
