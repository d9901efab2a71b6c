// Stand-in for the XNA Framework 3.1: the pad commands on standard input, the pacing of the frames and the screen printed after each command.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;

namespace Microsoft.Xna.Framework
{
    // Redirected input runs each command's frames at once, then waits for the next line; a terminal runs
    // 60 frames a second and takes the commands as they are typed. End of input ends the game.
    internal static class Script
    {
        static readonly GamePadState released = new GamePadState(0, Vector2.Zero, Vector2.Zero, 0, 0);

        internal static void Run(Game game)
        {
            bool redirected = Console.IsInputRedirected;
            ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
            bool typedEnd = false;
            if (!redirected)
                new Thread(() =>
                {
                    string typedLine;
                    while ((typedLine = Console.In.ReadLine()) != null)
                        typed.Enqueue(typedLine);
                    Volatile.Write(ref typedEnd, true);
                }) { IsBackground = true }.Start();

            Queue<GamePadState> frames = new Queue<GamePadState>();
            bool print = false;
            Stopwatch clock = Stopwatch.StartNew();
            TimeSpan next = TimeSpan.Zero;
            while (!game.Exiting)
            {
                if (frames.Count == 0)
                {
                    if (print)
                        Print();
                    print = false;
                    string line;
                    if (redirected)
                    {
                        line = Console.In.ReadLine();
                        if (line == null)
                            break;
                        print = Parse(line, frames);
                        continue;
                    }
                    if (typed.TryDequeue(out line))
                    {
                        print = Parse(line, frames);
                        continue;
                    }
                    if (Volatile.Read(ref typedEnd))
                        break;
                }
                // Each tick takes the next queued command frame as the pad state, or all buttons
                // released when none is queued, whereas XNA's GamePad reads the connected
                // controller.
                GamePad.One = frames.Count > 0 ? frames.Dequeue() : released;
                game.Tick();
                if (!redirected)
                {
                    next += Game.FrameTime;
                    TimeSpan ahead = next - clock.Elapsed;
                    if (ahead > TimeSpan.Zero)
                        Thread.Sleep(ahead);
                    else if (ahead < -TimeSpan.FromSeconds(1))
                        next = clock.Elapsed;
                }
            }
            if (print)
                Print();
        }

        // Queues the frames of one command and says whether it was one; an unknown word prints an error line instead.
        static bool Parse(string line, Queue<GamePadState> frames)
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return false;
            int count, last = words.Length;
            if (last > 1 && int.TryParse(words[last - 1], NumberStyles.None, CultureInfo.InvariantCulture, out count))
                last--;
            else
                count = 1;
            string first = words[0].ToLowerInvariant();
            if (first == "wait" && last == 1)
            {
                for (int i = 0; i < count; i++)
                    frames.Enqueue(released);
                return true;
            }
            if (first == "invite" && words.Length == 1)
            {
                NetworkSession.RaiseInviteAccepted();
                frames.Enqueue(released);
                return true;
            }

            Buttons buttons = 0;
            Vector2 leftThumb = Vector2.Zero, rightThumb = Vector2.Zero;
            float leftTrigger = 0, rightTrigger = 0;
            for (int i = 0; i < last; i++)
            {
                string[] parts = words[i].Split('=');
                string name = parts[0].ToLowerInvariant();
                Buttons button = 0;
                bool known;
                if (parts.Length == 1)
                {
                    known = char.IsLetter(name[0]) && Enum.TryParse(name, true, out button) && Enum.IsDefined(typeof(Buttons), button);
                    if (known)
                        buttons |= button;
                }
                else if (parts.Length > 2)
                    known = false;
                else if (name == "lefttrigger")
                    known = Number(parts[1], 0, 1, out leftTrigger);
                else if (name == "righttrigger")
                    known = Number(parts[1], 0, 1, out rightTrigger);
                else if (name == "leftthumb")
                    known = Pair(parts[1], out leftThumb);
                else if (name == "rightthumb")
                    known = Pair(parts[1], out rightThumb);
                else
                    known = false;
                if (!known)
                {
                    Console.Out.WriteLine("unknown word: " + words[i]);
                    Console.Out.Flush();
                    return false;
                }
            }
            GamePadState held = new GamePadState(buttons, leftThumb, rightThumb, leftTrigger, rightTrigger);
            for (int i = 0; i < count; i++)
                frames.Enqueue(held);
            frames.Enqueue(released);
            return true;
        }

        static bool Number(string text, float min, float max, out float value)
        {
            bool ok = float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            value = Math.Min(max, Math.Max(min, value));
            return ok;
        }

        static bool Pair(string text, out Vector2 value)
        {
            string[] xy = text.Split(',');
            float x = 0, y = 0;
            bool ok = xy.Length == 2 && Number(xy[0], -1, 1, out x) && Number(xy[1], -1, 1, out y);
            value = new Vector2(x, y);
            return ok;
        }

        // The last drawn frame's text.
        static void Print()
        {
            Console.Out.WriteLine("--- frame " + Game.DrawnFrame + " ---");
            foreach (string text in SpriteBatch.Screen)
                Console.Out.WriteLine(text);
            Console.Out.Flush();
        }
    }
}
