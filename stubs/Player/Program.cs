// Stand-in for the Unity player's start: builds the `load` scene and runs frames until `main` is
// up, then reads the player's commands from stdin until `quit` or the end of input.
using System;
using System.Text;
using UnityEngine;

namespace Player
{
    static class Program
    {
        static void Main()
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            Console.InputEncoding = new UTF8Encoding(false);
            Scenes.Boot();
            Commands.Run(Console.In, Console.Out);
            PlayerPrefs.Save();
        }
    }
}
