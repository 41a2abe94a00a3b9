/*
 * Serves the service-state pictures from images embedded in the host assembly. Each property
 * access reads the resource stream again and returns a new Image, so nothing is cached between
 * calls.
 */
using System.Drawing;
using System.Reflection;

namespace LanlaRia.PrintService.Host.Properties
{
    /// <summary>The host's pictures: the service state shown on the main window.</summary>
    internal static class Resources
    {
        internal static Image Status_Running { get { return Load("Status_Running.png"); } }

        internal static Image Status_Stoped { get { return Load("Status_Stoped.png"); } }

        private static Image Load(string name)
        {
            return Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("LanlaRia.PrintService.Host.Resources." + name));
        }
    }
}
