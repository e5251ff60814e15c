/*
 * Returns the base directory of the running application domain.
 */
using System;

namespace DALogic
{
    public class GlobalFunctions
    {
        public static string GetApplicationPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }
    }
}
