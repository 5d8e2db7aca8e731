/*
 * Parses each argument as a long, wraps it in both masked types, and prints what each converts
 * back to.
 */
using System;

public class Program
{
    public static void Main(string[] args)
    {
        foreach (string arg in args)
        {
            long plain = long.Parse(arg);
            ConfusionInt64 masked = plain;
            ConfusionMemoryInt64 memory = plain;
            Console.WriteLine(arg + ": ConfusionInt64 " + (long)masked + ", ConfusionMemoryInt64 " + (long)memory);
        }
    }
}
