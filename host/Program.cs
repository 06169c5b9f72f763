// Host program: boots the game and runs the frame loop in real time, reading the player's
// commands from standard input (see README.md).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		// Set by the reader thread when standard input ends; the loop stops only when the queue is
		// also empty, so every piped command still runs first.
		bool inputClosed = false;
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				lines.Enqueue(line);
			}
			inputClosed = true;
		}) { IsBackground = true }.Start();

		GameHost.Boot();
		Engine.Run(1f);
		Console.WriteLine(GameHost.Describe());
		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		while (true)
		{
			if (lines.TryDequeue(out string command))
			{
				if (command.Trim() == "quit")
				{
					break;
				}
				try
				{
					GameHost.Command(command);
				}
				catch (Exception e)
				{
					// A click runs through MethodInfo.Invoke, which wraps the view method's
					// exception, so the inner message is printed when there is one.
					Console.WriteLine("error: " + (e.InnerException ?? e).Message);
				}
				Console.WriteLine(GameHost.Describe());
			}
			else if (inputClosed)
			{
				break;
			}
			double now = clock.Elapsed.TotalSeconds;
			// Each frame advances by the real time since the last one, capped at 0.1 s: after a
			// 0.5 s command, the next frame steps only 0.1 s.
			Engine.Frame((float)Math.Min(now - last, 0.1));
			last = now;
			Thread.Sleep(15);
		}
	}
}
