// The game's start: Unity's part of a run (see Game.cs), driven by commands on standard input:
// "wait S" runs S seconds of frames, "tap NAME" touches an object, "look" prints what is shown.
using System;
using System.Globalization;

if (args.Length == 0)
{
    Console.Error.WriteLine("usage: dotnet run --project example -- FOLDER");
    return 1;
}
Game.Start(args[0]);
string line;
while ((line = Console.ReadLine()) != null)
{
    // Splits off the command only, so a name with spaces such as "Main Camera" stays whole.
    string[] words = line.Trim().Split(' ', 2);
    if (words[0] == "wait")
    {
        // Invariant culture: "1.5" parses the same everywhere.
        Game.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
    }
    else if (words[0] == "tap")
    {
        Game.Tap(words[1]);
    }
    else if (words[0] == "look")
    {
        Console.WriteLine(Game.Look());
    }
}
return 0;
