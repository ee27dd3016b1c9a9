/*
 * Reads the data and logic script files once, when the object is built, and returns their text
 * unchanged through read-only properties.
 */
using System.IO;

using Zalranex.Common.Environment;

namespace Zalranex.Msmq.Router.Core
{
    public class FileScriptsReader : IScriptsReader
    {
        private readonly string dataScript;
        private readonly string logicScript;

        public FileScriptsReader(IEnvironment environment, string logicScriptFileName, string dataScriptFileName)
            : this(environment.BasePath, logicScriptFileName, dataScriptFileName)
        {
        }
        /// <summary>
        /// This constructor passes the data path first and the logic path second, the reverse of
        /// its own parameter order.
        /// </summary>
        public FileScriptsReader(string basePath, string logicScriptFileName, string dataScriptFileName)
            : this(Path.Combine(basePath, dataScriptFileName), Path.Combine(basePath, logicScriptFileName))
        {
        }
        /// <summary>
        /// Both files are read here, so a missing file makes construction throw, and later edits to
        /// the files are not seen.
        /// </summary>
        public FileScriptsReader(string fullDataScriptFilePath, string fullLogicScriptFilePath)
        {
            dataScript = File.ReadAllText(fullDataScriptFilePath);
            logicScript = File.ReadAllText(fullLogicScriptFilePath);
        }

        public string DataScript { get { return dataScript; } }
        public string LogicScript { get { return logicScript; } }
    }
}
