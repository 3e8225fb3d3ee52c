using System;

class Program
{
    static void Main()
    {
        Console.WriteLine("Display A Simple Map!");
    }
}
