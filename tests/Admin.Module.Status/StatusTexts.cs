using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Service;

namespace Dalnolio.AntiVirus.Business.Tests.Status
{
    /// <summary>
    /// The module ships no resx, so every text would be empty. This gives its two resource sets
    /// (DashboardView, StatusView) texts equal to their keys, e.g. "StatusView.NoClients".
    /// </summary>
    internal static class StatusTexts
    {
        private sealed class KeyTexts : ResourceManager
        {
            private readonly string _name;

            public KeyTexts(string name)
            {
                _name = name;
            }

            public override string GetString(string name, CultureInfo culture) => _name + "." + name;
        }

        static StatusTexts()
        {
            var managers = (Dictionary<string, ResourceManager>)typeof(ResourceManagerService)
                .GetField("_managers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            lock (managers)
            {
                foreach (var name in new[] { "DashboardView", "StatusView" })
                {
                    managers["Dalnolio.AntiVirus.Business.Admin.Module.Status.Resources." + name] = new KeyTexts(name);
                }
            }
        }

        public static void Use()
        {
        }
    }
}
