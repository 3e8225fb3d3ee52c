using System;

class Program
{
    static void Main()
    {
        Console.WriteLine("Add A Popup!");
    }
}
