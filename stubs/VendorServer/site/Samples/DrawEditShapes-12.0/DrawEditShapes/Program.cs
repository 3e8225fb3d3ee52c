using System;

class Program
{
    static void Main()
    {
        Console.WriteLine("Draw And Edit Shapes!");
    }
}
