using System;
using System.Net;

namespace LawOfficeUICommon.Helpers
{
    /// <summary>
    /// Acesso aos serviços web do retaguarda.
    /// </summary>
    public static class WSHelper
    {
        /// <summary>
        /// Baixa o recurso indicado dentro do tempo limite (em milissegundos); lança exceção se não conseguir.
        /// </summary>
        public static byte[] DownloadFile(Uri uri, int timeout)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Timeout = timeout;
            request.ReadWriteTimeout = timeout;
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (var stream = response.GetResponseStream())
            using (var buffer = new System.IO.MemoryStream())
            {
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }
    }
}
