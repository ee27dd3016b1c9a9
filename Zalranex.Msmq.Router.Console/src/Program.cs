/*
 * Hosts the routing engine as a console app: sets up log4net from an XML file beside the
 * executable, builds a Unity container from the config's "unity" section, resolves an
 * IRouteEngine, runs it until a key is pressed, then stops and disposes it.
 */
namespace Zalranex.Msmq.Router.Console
{
    using System.IO;
    using System.Reflection;
    using System.Configuration;

    using log4net;
    using log4net.Config;

    using Core;

    using Unity;
    using Microsoft.Practices.Unity.Configuration;

    internal class Program
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static void Main(string[] args)
        {
            // The log config path comes from the assembly's folder, not the working directory, and
            // ConfigureAndWatch reloads it when the file changes.
            string assemblyDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string configFileName = Path.Combine(assemblyDirectory, "log4net.xml");
            XmlConfigurator.ConfigureAndWatch(new FileInfo(configFileName));

            Logger.Info("Initializing the QueueForwarder");
            UnityContainer container = new UnityContainer();

            // The application config must contain a "unity" section that maps IRouteEngine.
            UnityConfigurationSection section = (UnityConfigurationSection)ConfigurationManager.GetSection("unity");
            section.Configure(container);

            IRouteEngine routeEngine = container.Resolve<IRouteEngine>();


            Logger.Info("Starting up");
            routeEngine.Start();

            System.Console.WriteLine("Press any key to exit");
            System.Console.ReadKey();

            Logger.Info("Shutting down");
            // Stop comes before Dispose.
            routeEngine.Stop();
            routeEngine.Dispose();
        }
    }
}
