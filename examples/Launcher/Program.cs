// Starts the app as Android would and reads typed commands: show, click <name or text>, type <text>, back, quit.
using System;
using Launcher;

var host = new Host();
host.Start();
Console.WriteLine("Commands: show | click <name or text> | type <text> | back | quit");
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] parts = line.Trim().Split(' ', 2);
    string argument = parts.Length > 1 ? parts[1] : "";
    switch (parts[0])
    {
        case "show": foreach (string item in host.Screen()) Console.WriteLine(item); break;
        case "click": Console.WriteLine(host.Click(argument) ? "clicked" : "not shown: " + argument); break;
        case "type": host.Type(argument); break;
        case "back": host.Back(); break;
        case "quit": host.Stop(); return;
        case "": break;
        default: Console.WriteLine("unknown command: " + parts[0]); break;
    }
}
host.Stop();
