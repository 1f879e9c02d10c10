// Starts the app on the mode screen and reads one command a line from standard input.
// The optional first argument names the platform, for example Android.
using System;
using UnityEngine;

if (args.Length > 0 && !Enum.TryParse<RuntimePlatform>(args[0], true, out _))
{
    Console.WriteLine($"unknown platform '{args[0]}': one of {string.Join(", ", Enum.GetNames<RuntimePlatform>())}");
    return 2;
}
var host = new Host(args.Length > 0 ? Enum.Parse<RuntimePlatform>(args[0], true) : RuntimePlatform.LinuxPlayer);
string line;
while (!host.quit && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    host.Run(line);
}
Console.WriteLine(host.quit ? "the app quit" : "end of input");
return 0;
