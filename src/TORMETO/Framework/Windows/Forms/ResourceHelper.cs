using System;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace TORMETO.Framework.Windows.Forms
{
    /// <summary>
    /// Leitura dos recursos embutidos nos assemblies.
    /// </summary>
    public static class ResourceHelper
    {
        /// <summary>
        /// Lê o ícone embutido no assembly com o nome informado (o nome do arquivo, ex.: "Error.ico",
        /// ou o nome completo do recurso). Lança FileNotFoundException se não houver.
        /// </summary>
        public static Icon GetResourceIcon(Assembly assembly, string name)
        {
            foreach (string resource in assembly.GetManifestResourceNames())
            {
                if (resource == name || resource.EndsWith("." + name, StringComparison.OrdinalIgnoreCase))
                {
                    using (Stream stream = assembly.GetManifestResourceStream(resource))
                        return new Icon(stream);
                }
            }
            throw new FileNotFoundException("Recurso não encontrado: " + name, name);
        }
    }
}
