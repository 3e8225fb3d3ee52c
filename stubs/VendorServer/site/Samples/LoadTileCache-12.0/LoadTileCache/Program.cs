using System;

class Program
{
    static void Main()
    {
        Console.WriteLine("Load A Tile Cache!");
    }
}
