using System;

class Program
{
    static void Main()
    {
        Console.WriteLine("Optimize A Shape File!");
    }
}
