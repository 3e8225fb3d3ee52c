using System;

class Program
{
    static void Main()
    {
        Console.WriteLine("Load A Shape File!");
    }
}
