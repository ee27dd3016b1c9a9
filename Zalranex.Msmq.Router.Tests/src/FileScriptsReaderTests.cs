/*
 * Checks that the script reader takes each script's text from its own file in the environment's
 * base path, and that naming a file that is not there throws FileNotFoundException.
 */
using System.IO;

using Xunit;

using Zalranex.Common.Environment;
using Zalranex.Msmq.Router.Core;

namespace Zalranex.Msmq.Router.Tests
{
    public class FileScriptsReaderTests
    {
        /// <summary>
        /// Lets the test choose the base path, here the temporary folder that WriteScripts filled.
        /// </summary>
        private class FolderEnvironment : IEnvironment
        {
            public string BasePath { get; set; }
        }

        [Fact]
        public void ReadsEachScriptFromItsOwnFileAndFailsOnAMissingOne()
        {
            var environment = new FolderEnvironment { BasePath = TestQueues.WriteScripts("data", "logic") };

            // The logic file is named before the data file, the reverse of the order WriteScripts
            // takes its texts.
            var reader = new FileScriptsReader(environment, "logic.py", "data.py");

            Assert.Equal(new[] { "data", "logic" }, new[] { reader.DataScript, reader.LogicScript });
            Assert.Throws<FileNotFoundException>(() => new FileScriptsReader(environment, "logic.py", "missing.py"));
        }
    }
}
