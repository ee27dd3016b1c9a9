// Stand-in for the maker's own Zalranex.Common.Environment library, which no registry serves.

namespace Zalranex.Common.Environment
{
    /// <summary>
    /// Tells where the running program keeps its files.
    /// </summary>
    public interface IEnvironment
    {
        string BasePath { get; }
    }
}
