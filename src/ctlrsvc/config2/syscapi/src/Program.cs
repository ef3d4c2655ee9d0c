using System;

namespace Ixvera.Ctlrsvc.syscapi
{
    public static class Program
    {
        // syscapi FILE: compiles a system capabilities file and commits its constraints
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: syscapi FILE");
                return 1;
            }
            try
            {
                ConfigMain config = new ConfigMain();
                config.ParseFile(args[0]);
                config.BuildConstraints();
            }
            catch (ApplicationException e)
            {
                // Dus.Fatal: a fault in the file
                Console.Error.WriteLine(e.Message);
                return 1;
            }
            return 0;
        }
    }
}
