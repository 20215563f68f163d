// The game's start: plays the Title and Main scenes on the engine stand-in, one command a line
// from standard input (see Player), printing what the screen shows after each.
var player = new Player(Console.Out);
for (string line; (line = Console.ReadLine()) != null;)
{
    player.Command(line);
}
