using System;

class Program
{
    static void Main()
    {
        Console.WriteLine("Show Heat Map!");
    }
}
