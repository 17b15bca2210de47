#if NET // Mono: GetTypes before PrintTask is loaded marks it broken for the rest of the run (UIElement is missing)
using System;
using System.Linq;
using System.Reflection;
using System.Resources;
using Print;
using Print.Series;
using Xunit;

namespace Tests.Print
{
    /// <summary>
    /// Each printer's and series' IconPath names a picture built into Print.g.resources, where a pack URI finds it.
    /// </summary>
    public class IconTests
    {
        [Fact]
        public void EveryPrinterAndSeriesIconIsEmbedded()
        {
            var assembly = typeof(Printer).Assembly;
            var resources = new ResourceManager("Print.g", assembly);
            Type[] all;
            try { all = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { all = e.Types; } // the types that need WPF do not load
            var types = all.Where(t => t != null && !t.IsAbstract
                && (t.IsSubclassOf(typeof(Printer)) || t.IsSubclassOf(typeof(PrinterSeries)))).ToList();
            Assert.Contains(typeof(global::Print.Printers.PT50DC), types);
            Assert.Contains(typeof(PT50Series), types);
            const string prefix = "pack://application:,,,/Print;component/";
            foreach (var type in types)
            {
                var iconPath = type.IsSubclassOf(typeof(Printer))
                    ? ((Printer)Activator.CreateInstance(type, "none")).IconPath
                    : ((PrinterSeries)Activator.CreateInstance(type)).IconPath;
                Assert.StartsWith(prefix, iconPath);
                using (var icon = resources.GetStream(iconPath.Substring(prefix.Length).ToLowerInvariant()))
                {
                    Assert.True(icon != null, type.Name + ": " + iconPath);
                    Assert.Equal(0x89, icon.ReadByte()); // PNG signature
                }
            }
        }
    }
}
#endif
