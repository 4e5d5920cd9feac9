// Starts the game: loads the scene, then plays it by typed commands, one a line
var scene = new Scene();
System.Console.WriteLine(scene.status());
// ReadLine gives null at end of input, which ends the game.
for (string line; (line = System.Console.ReadLine()) != null;)
{
    System.Console.WriteLine(scene.command(line));
}
