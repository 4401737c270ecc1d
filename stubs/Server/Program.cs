// Stand-in for the product's backend and upload service, written for this project from the client's requests: the console program.
// Usage: mono Server.exe --port N --store DIR   (port 0 picks a free one; the line "Server: listening on http://127.0.0.1:N" tells which)
// It serves until Ctrl+C, or until standard input ends when started with --stdin.
using System;
using System.Globalization;
using System.Threading;

internal static class Program
{
    static int Main(string[] args)
    {
        int port = -1;
        string store = null;
        bool untilStdin = false;
        for (int i = 0; i < args.Length; i++)
        {
            string arg = args[i];
            if ((arg == "--port" || arg == "-p") && i + 1 < args.Length)
            {
                if (!int.TryParse(args[++i], NumberStyles.None, CultureInfo.InvariantCulture, out port) || port > 65535)
                {
                    return Usage("bad port: " + args[i]);
                }
            }
            else if ((arg == "--store" || arg == "-s") && i + 1 < args.Length)
            {
                store = args[++i];
            }
            else if (arg == "--stdin")
            {
                untilStdin = true;
            }
            else if (arg == "--help" || arg == "-h")
            {
                return Usage(null);
            }
            else
            {
                return Usage("unknown argument: " + arg);
            }
        }
        if (port < 0 || string.IsNullOrEmpty(store))
        {
            return Usage("--port and --store are required");
        }

        StubServer server;
        try
        {
            server = StubServer.Start(port, store);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("Server: cannot start on port " + port + ": " + e.Message);
            return 1;
        }
        server.Verbose = true;
        Console.WriteLine("Server: listening on " + server.BaseUrl + " (store " + server.StoreDir + ")");
        Console.Out.Flush();

        ManualResetEvent quit = new ManualResetEvent(false);
        Console.CancelKeyPress += delegate (object sender, ConsoleCancelEventArgs e)
        {
            e.Cancel = true;
            quit.Set();
        };
        if (untilStdin)
        {
            Thread reader = new Thread(delegate ()
            {
                while (Console.In.ReadLine() != null)
                {
                }
                quit.Set();
            });
            reader.IsBackground = true;
            reader.Start();
        }
        quit.WaitOne();
        server.Stop();
        Console.WriteLine("Server: stopped");
        return 0;
    }

    static int Usage(string error)
    {
        if (error != null)
        {
            Console.Error.WriteLine("Server: " + error);
        }
        Console.Error.WriteLine("usage: Server.exe --port N --store DIR [--stdin]");
        Console.Error.WriteLine("  --port N     port on 127.0.0.1 (0 picks a free one)");
        Console.Error.WriteLine("  --store DIR  folder of JSON records and files (see Store.cs); created when missing");
        Console.Error.WriteLine("  --stdin      stop when standard input ends (otherwise Ctrl+C)");
        return error == null ? 0 : 2;
    }
}
