// Starts the game in the console: the assets come from the folder given as the first argument, or
// from Assets/. Each line typed is a command; the screen is printed after each one.
using System;
using System.IO;

Game game = new Game(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "Assets"));
Console.WriteLine(game.Boot());
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    if (line.Trim().Length > 0)
    {
        Console.WriteLine("> " + line.Trim());
        Console.WriteLine(game.Command(line));
    }
}
