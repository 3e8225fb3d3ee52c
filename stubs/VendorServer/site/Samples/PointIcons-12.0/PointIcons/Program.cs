using System;

class Program
{
    static void Main()
    {
        Console.WriteLine("Style Points With Icons!");
    }
}
