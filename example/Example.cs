using System;
using STOAccountInfo.Controller;

namespace ScanToOffice.Example
{
    /// <summary>
    /// The host application's part: Example.exe user password token
    /// </summary>
    internal static class Example
    {
        private static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("usage: Example.exe user password token");
                return 1;
            }
            int code = AccountController.Save(args[0], args[1], args[2]);
            Console.WriteLine("Save: Code {0}", code);

            string user, password, token;
            code = AccountController.Get(out user, out password, out token);
            Console.WriteLine("Get: Code {0} user {1} password {2} token {3}", code, user, password, token);
            return code;
        }
    }
}
