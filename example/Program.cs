// The start: registers the scenes, opens Menu and prints the screen, then takes one typed line at
// a time (a handler's name taps that button; back, wait S, background, foreground) and prints the
// logged lines and the screen after each.
using System;
using System.Globalization;
using System.Linq;
using Host;

Scenes.Register();
Scenes.MakeFPSCounter(args.Contains("--fps"));
Engine.LoadScene("Menu");
Engine.Frame();
Print();

string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
{
	line = line.Trim();
	Console.WriteLine("> " + line);
	if (line == "back") Engine.Back();
	else if (line.StartsWith("wait ")) Engine.Wait(float.Parse(line.Substring(5), CultureInfo.InvariantCulture));
	else if (line == "background") Engine.Pause(true);
	else if (line == "foreground")
	{
		Engine.Pause(false);
		Engine.Frame();
	}
	else if (line.Length > 0)
	{
		if (!Engine.Tap(line)) Console.WriteLine("No button " + line + " on this screen");
		Engine.Frame();
	}
	Print();
}

static void Print()
{
	foreach (string logged in Engine.TakeLog()) Console.WriteLine(logged);
	if (!Engine.QuitRequested) Console.Write(Engine.Screen());
}
