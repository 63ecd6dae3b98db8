using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// dotnet run --project example [-- SCENE]: plays SCENE (0, the menu, by default) and reads a
    /// player's actions from standard input; the end of the input quits the game.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Host.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            string line;
            while (Engine.Running && (line = Console.ReadLine()) != null)
            {
                try
                {
                    Console.Write(Host.Run(line));
                }
                catch (Exception e)
                {
                    // A bad action is told; a fault in the game is logged, as the engine logs it.
                    if (e is ArgumentException) { Console.WriteLine(e.Message); } else { Debug.LogException(e); }
                }
            }
            if (Engine.Running)
            {
                Application.Quit();
                Engine.Frame();
            }
        }
    }
}
