using System;

/// <summary>
/// The start: builds the scene for the mode given (Keys when none is), then runs each typed line
/// and prints what the screen would show.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        GameScene scene = new GameScene(args.Length > 0 ? args[0] : "Keys");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            scene.Do(line);
            Console.WriteLine(scene.Show());
        }
    }
}
