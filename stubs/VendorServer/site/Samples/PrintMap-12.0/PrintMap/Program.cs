using System;

class Program
{
    static void Main()
    {
        Console.WriteLine("Print A Map!");
    }
}
