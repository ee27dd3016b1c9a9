// Stand-in for Unity's configuration package, which no registry serves. It reads only what the
// program's config uses: <container> with <register type="..." mapTo="..."> elements (assembly
// qualified type names), each with an optional <constructor> naming every parameter, as a value or
// left to the container to resolve. The Unity 5 container does all the resolving.
using System;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using Unity;
using Unity.Injection;

namespace Microsoft.Practices.Unity.Configuration
{
    public class UnityConfigurationSection : ConfigurationSection
    {
        private XElement section;

        protected override void DeserializeSection(XmlReader reader)
        {
            section = XElement.Load(reader);
        }

        /// <summary>
        /// Registers each type mapping in the container, with the constructor whose parameter names
        /// are those of the config, when it names any.
        /// </summary>
        public void Configure(IUnityContainer container)
        {
            foreach (var register in section.Elements("container").Elements("register"))
            {
                Type from = Type.GetType((string)register.Attribute("type"), true);
                Type to = Type.GetType((string)register.Attribute("mapTo"), true);
                var parameters = register.Elements("constructor").Elements("param").ToList();
                if (parameters.Count == 0)
                {
                    container.RegisterType(from, to);
                    continue;
                }
                var constructor = to.GetConstructors().Single(c => c.GetParameters().Select(p => p.Name)
                    .SequenceEqual(parameters.Select(p => (string)p.Attribute("name"))));
                var values = constructor.GetParameters().Zip(parameters, (info, param) => param.Attribute("value") == null
                    ? new ResolvedParameter(info.ParameterType)
                    : Convert.ChangeType((string)param.Attribute("value"), info.ParameterType, CultureInfo.InvariantCulture));
                container.RegisterType(from, to, new InjectionConstructor(values.ToArray()));
            }
        }
    }
}
