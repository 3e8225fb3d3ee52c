using System;

class Program
{
    static void Main()
    {
        Console.WriteLine("Query Features By Area!");
    }
}
