using System;

class Program
{
    static void Main()
    {
        Console.WriteLine("Export To Image!");
    }
}
