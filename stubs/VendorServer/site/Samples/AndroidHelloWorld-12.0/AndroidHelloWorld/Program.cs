using System;

class Program
{
    static void Main()
    {
        Console.WriteLine("Display A Map On Android!");
    }
}
