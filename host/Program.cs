/*
 * Plays the scene for one second, then reads standard input line by line until it ends, turning
 * each line into a call on the scene. A click or drag is followed by five seconds of play.
 */
using System;
using System.Globalization;
using System.Linq;

// The start: loads the scene, plays one second, then one command a line from standard input.
var scene = new Scene();
scene.Run(1);
string line;
while ((line = Console.ReadLine()) != null)
{
	if (Console.IsInputRedirected) Console.WriteLine("> " + line);
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	var numbers = words.Skip(1).Select(word => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
	// The key joins the first word with the count of numbers that parsed, so "click 10 20" gives
	// "click/2". An empty line gives "/0" and gets the help text.
	string command = words.FirstOrDefault() + "/" + numbers.Count(n => !float.IsNaN(n));
	if (command == "click/2") scene.Click(numbers[0], numbers[1]);
	else if (command == "drag/4") scene.Drag(numbers[0], numbers[1], numbers[2], numbers[3]);
	else if (command == "wait/1") scene.Run(numbers[0]);
	else if (command == "look/0") foreach (string seen in scene.camera.Look()) Console.WriteLine("       " + seen);
	else Console.WriteLine("commands: click X Y | drag X1 Y1 X2 Y2 | look | wait S (pixels from bottom left, seconds)");
	if (command == "click/2" || command == "drag/4") scene.Run(5);
}
