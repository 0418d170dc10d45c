// The start: plays the commands typed on standard input, one a line, until the input ends.
public static class Program
{
    public static void Main()
    {
        Scenes.Start();
        Commands.Report();
        string line;
        while ((line = System.Console.ReadLine()) != null)
            Commands.Run(line);
    }
}
