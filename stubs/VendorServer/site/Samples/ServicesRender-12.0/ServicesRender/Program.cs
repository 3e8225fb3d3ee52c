using System;

class Program
{
    static void Main()
    {
        Console.WriteLine("Render A Map To Image!");
    }
}
