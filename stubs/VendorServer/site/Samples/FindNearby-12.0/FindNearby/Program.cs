using System;

class Program
{
    static void Main()
    {
        Console.WriteLine("Find Nearby Features!");
    }
}
