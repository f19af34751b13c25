// Starts the app as Android would and reads typed commands: show, click <name or text>, type <text>, back,
// scan <code>, swipe <track1|track2|track3>, nfc <uid in hex>, quit.
using System;
using Launcher;

var host = new Host();
host.Start();
Console.WriteLine("Commands: show | click <name or text> | type <text> | back | scan <code> | swipe <t1|t2|t3> | nfc <uid> | quit");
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
        case "scan": Console.WriteLine(host.Scan(argument) ? "scanned" : "no scanner reads"); break;
        case "swipe":
            string[] tracks = (argument + "||").Split('|');
            Console.WriteLine(host.Swipe(tracks[0], tracks[1], tracks[2]) ? "swiped" : "no card reader reads");
            break;
        case "nfc": Console.WriteLine(host.Nfc(argument) ? "tag read" : "no NFC reader reads"); break;
        case "quit": host.Stop(); return;
        case "": break;
        default: Console.WriteLine("unknown command: " + parts[0]); break;
    }
}
host.Stop();
