using System;

class Program
{
    static void Main()
    {
        Console.WriteLine("Label Roads!");
    }
}
