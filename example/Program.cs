/*
 * Builds an environment from the command-line args and prints each method declared on
 * IBattlestarEnvironment with its result, including property getters. An ArgumentException from a
 * bad or missing argument prints its message and returns exit code 1.
 */
using Google.Hpe.Shared.V1;
using Google.Play.Games.Service.BattlestarEnvironment;
using Google.Play.Games.Service.BattlestarEnvironment.API;
using System;
using System.Reflection;
namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            try
            {
                var environment = new WindowsBattlestarEnvironment(new BattlestarInstallerParams(args));
                foreach (MethodInfo method in typeof(IBattlestarEnvironment).GetMethods())
                {
                    // A getter such as get_Version is a special-name method, so Substring(4) drops
                    // "get_" and prints "Version: ".
                    string name = method.IsSpecialName ? method.Name.Substring(4) + ": " : method.Name + "(): ";
                    Console.WriteLine(name + method.Invoke(environment, null));
                }
                return 0;
            }
            catch (ArgumentException e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
