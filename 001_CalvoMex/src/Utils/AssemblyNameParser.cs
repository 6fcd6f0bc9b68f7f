using System;
using System.IO;

namespace CalvoMex.Utils
{
    public static class AssemblyNameParser
    {
        /// <summary>
        /// The running program's assembly name, parsed from its application domain's name: the
        /// domain of "PellaRen.Views.exe" gives "PellaRen.Views".
        /// </summary>
        public static string GetAssemblyName()
        {
            return Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
        }
    }
}
