// The program's start: a console program that does the engine's part. It registers a builder for
// each scene, loads the first scene and runs the device commands from a file or standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        bool lite = false;
        string script = null;
        foreach (var arg in args)
        {
            if (arg == "--lite") lite = true;
            else script = arg;
        }
        using TextReader input = script == null ? Console.In : new StreamReader(script);
        Device.Start(lite);
        new Device().Run(input);
        return 0;
    }
}
