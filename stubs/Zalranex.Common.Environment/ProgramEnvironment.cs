// Stand-in for the maker's own Zalranex.Common.Environment library, which no registry serves.
using System;

namespace Zalranex.Common.Environment
{
    /// <summary>
    /// The folder of the running program.
    /// </summary>
    public class ProgramEnvironment : IEnvironment
    {
        public string BasePath { get { return AppDomain.CurrentDomain.BaseDirectory; } }
    }
}
