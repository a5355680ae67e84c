using System;
using System.IO;

/// <summary>
/// Starts the game and reads commands, one a line, from standard input.
/// Options: --save DIR (save folder, default ./save), --size WxH (screen, default 1080x1920),
/// --offline (no internet connection), --reset-save (the game starts from a new save).
/// </summary>
public static class Program {
    public static int Main(string[] args) {
        string save = Path.Combine(Directory.GetCurrentDirectory(), "save");
        int width = 1080, height = 1920;
        bool online = true, resetSave = false;
        for (int i = 0; i < args.Length; i++) {
            switch (args[i]) {
                case "--save":
                    save = Path.GetFullPath(args[++i]);
                    break;
                case "--size":
                    string[] size = args[++i].Split('x');
                    width = int.Parse(size[0]);
                    height = int.Parse(size[1]);
                    break;
                case "--offline":
                    online = false;
                    break;
                case "--reset-save":
                    resetSave = true;
                    break;
                default:
                    Console.Error.WriteLine("usage: dotnet run --project player [-- --save DIR] [--size WxH] [--offline] [--reset-save]");
                    return 2;
            }
        }
        Host host = new Host(save, width, height, online, null, resetSave);
        Console.WriteLine("[player] scene loaded; save folder " + save);
        string line;
        while ((line = Console.ReadLine()) != null) {
            if (!host.Execute(line)) return 0;
        }
        host.Quit();
        return 0;
    }
}
