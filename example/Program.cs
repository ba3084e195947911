/*
 * Runs the game from standard input, one command per line. Main boots the scene named by the first
 * argument, or the default one, and runs one frame before it prints the scene name and the help.
 * It skips blank lines and lines starting with "#". It stops on "quit" or at the end of input. An
 * exception from a command is printed and the loop goes on. Run splits the line on spaces and
 * dispatches on the first word. After each command it prints the exceptions Engine gathered, then
 * clears them so each one shows only once.
 */
using System;
using System.Linq;
using Cross.Android;
using UnityEngine;

namespace GameHost
{
	/// <summary>
	/// Starts the game and plays the player's actions, read as commands from standard input.
	/// </summary>
	public static class Program
	{
		const string Help = "commands: frames N | click NAME | send NAME METHOD [ARG] | touch X Y | release | "
			+ "answer positive|negative | type NAME TEXT | show [NAME] | quit";

		public static int Main(string[] args)
		{
			Boot.Start(args.Length > 0 ? args[0] : Boot.FirstScene);
			Engine.RunFrames(1);
			Console.WriteLine("Scene " + Application.loadedLevelName + " loaded. " + Help);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				if (line == "quit")
				{
					break;
				}
				try
				{
					Run(line);
				}
				catch (Exception e)
				{
					Console.WriteLine("error: " + e.Message);
				}
			}
			Engine.Quit();
			return 0;
		}

		public static void Run(string line)
		{
			// A command missing a word, such as "click", throws IndexOutOfRangeException, which
			// Main prints as an error.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (words[0])
			{
				case "frames":
					Engine.RunFrames(int.Parse(words[1]));
					break;
				case "click":
					Console.WriteLine(Commands.Click(words[1]));
					break;
				case "send":
					Console.WriteLine(Commands.Send(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null));
					break;
				case "touch":
					Engine.Touch(float.Parse(words[1]), float.Parse(words[2]));
					break;
				case "release":
					Engine.Release();
					break;
				case "answer":
					Console.WriteLine(Commands.Answer(words[1]));
					break;
				case "type":
					// The text is cut from the raw line, not from words, so runs of spaces inside
					// it are kept. The search starts at index 5, just past "type ". For example,
					// "type Input a  b" finds Input at 5 and gives the text "a  b". A written \n
					// becomes a newline.
					Console.WriteLine(Commands.Type(words[1], line.Substring(line.IndexOf(words[1], 5) + words[1].Length).Trim().Replace("\\n", "\n")));
					break;
				case "show":
					Console.Write(Commands.Show(words.Length > 1 ? words[1] : null));
					break;
				default:
					Console.WriteLine(Help);
					break;
			}
			foreach (Exception e in Engine.Exceptions)
			{
				Console.WriteLine("exception: " + e.Message);
			}
			Engine.Exceptions.Clear();
		}
	}
}
