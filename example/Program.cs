using Google.Hpe.Shared.V1;
using Google.Play.Games.Service.BattlestarEnvironment;
using Google.Play.Games.Service.BattlestarEnvironment.API;
using System;
using System.Reflection;
namespace Example
{
    /// Prints what IBattlestarEnvironment tells of the install that the installer's args name.
    public static class Program
    {
        public static int Main(string[] args)
        {
            IBattlestarEnvironment environment;
            try
            {
                environment = new WindowsBattlestarEnvironment(new BattlestarInstallerParams(args));
            }
            catch (ArgumentException e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
            foreach (PropertyInfo property in typeof(IBattlestarEnvironment).GetProperties())
            {
                Console.WriteLine(property.Name + ": " + property.GetValue(environment));
            }
            foreach (MethodInfo method in typeof(IBattlestarEnvironment).GetMethods())
            {
                if (!method.IsSpecialName)
                {
                    Console.WriteLine(method.Name + "(): " + method.Invoke(environment, null));
                }
            }
            return 0;
        }
    }
}
