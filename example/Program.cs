using System.IO;
using ModelGenerator;

class Program
{
    // Does the calling program's part: generates into args[0] from the settings file args[1].
    static void Main(string[] args)
    {
        Generator.Generate(args[0], File.ReadAllText(args[1]));
    }
}
