using System;

class Program
{
    static void Main()
    {
        Console.WriteLine("Animate A Vehicle!");
    }
}
