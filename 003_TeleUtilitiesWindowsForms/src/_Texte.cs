using System.Reflection;
using System.Resources;

namespace TeleUtilities.Windows.Forms
{
    /// <summary>
    ///     Alle in dieser Assembly verwendeten Texte (lokalisiert durch <see cref="TeleUtilities.Lokalisierung.Selbst"/>).
    /// </summary>
    internal abstract class _Texte
    {
        /// <summary>
        ///     Der <see cref="System.Resources.ResourceManager"/> für diese Assembly
        /// </summary>
        private static ResourceManager ansichten;

        /// <summary>
        /// The resource manager is created once for the whole assembly. Every text lookup in this
        /// library shares the same instance.
        /// </summary>
        static _Texte()
        {
            Assembly assembly;
            
            assembly = Assembly.GetExecutingAssembly();
            // The base name is the assembly name plus ".Ansichten". Renaming the assembly or the
            // resource file without the other makes every lookup fail to find its resources.
            _Texte.ansichten = new ResourceManager(assembly.GetName().Name + ".Ansichten", assembly);
        }

        /// <summary>
        ///     Der <see cref="System.Resources.ResourceManager"/> für diese Assembly
        /// </summary>
        public static ResourceManager Ansichten
        {
            // This never returns null, because the static constructor has already assigned the
            // field.
            get { return _Texte.ansichten; }
        }
    }
}
