// Stand-in for the phone: reads taps and typing from the console and prints the app's screen whenever it changes.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace ZendeRia.Host
{
    /// <summary>
    /// Reads console lines on a background thread and turns each into a tap, typing, back or
    /// refresh on Phone. It reprints the screen only when its text has changed, and while idle only
    /// once the phone is quiet.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var input = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) input.Add(line);
                input.CompleteAdding();
            }) { IsBackground = true }.Start();

            using var phone = new Phone();
            string shown = null;
            void Show()
            {
                var screen = phone.Screen;
                if (screen != shown) Console.Write($"\n{screen}\n> ");
                shown = screen;
            }
            phone.Start();
            Show();
            while (!input.IsCompleted)
            {
                if (!input.TryTake(out var line, 300))
                {
                    if (phone.Quiet) Show();
                    continue;
                }
                var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    if (words.Length == 0) continue;
                    if (int.TryParse(words[0], out var n)) phone.Tap(n);
                    else if (words[0] == "quit") break;
                    else if (words[0] == "back") phone.Back();
                    else if (words[0] == "tap" && words.Length > 1) Tap(phone, line.Trim().Substring(3).Trim());
                    else if (words[0] == "type" && words.Length > 1) Type(phone, words[1], words.Length > 2 ? words[2] : "");
                    else if (words[0] == "refresh" && words.Length > 1) phone.Refresh(int.Parse(words[1]));
                    else if (words[0] == "refresh") phone.Refresh();
                    else Console.WriteLine("commands: N | tap N | tap TEXT | type N TEXT | back | refresh N | quit");
                }
                catch (Exception e)
                {
                    Console.WriteLine($"! {e.Message}");
                }
                Show();
            }
        }

        static void Tap(Phone phone, string what)
        {
            if (int.TryParse(what, out var n)) phone.Tap(n);
            else phone.Tap(what);
        }

        static void Type(Phone phone, string what, string text)
        {
            if (int.TryParse(what, out var n)) phone.Type(n, text);
            else phone.Type(what, text);
        }
    }
}
