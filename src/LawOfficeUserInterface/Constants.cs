/*
 * Holds the service base addresses as mutable static strings and probes servers over HTTP to
 * choose one. DeterminaServidorRetaguarda collects candidate addresses from application settings,
 * tests each with IsServiceUrlValid, and overwrites C_URLRetaguardaServices with the first that
 * answers. CheckAndChangeProtocolHTTPStoHTTP rewrites the same field through
 * CheckIfUsingHTTPorHTTPS. C_URLRetaguardaBase reads that field, so it reflects whichever of these
 * calls ran last.
 */
using LawOfficeUICommon.Helpers;
using System;
using System.Configuration;
using System.Linq;
using System.Net;

namespace LawOfficeUserInterface
{
    public class Constants
    {
        public static string C_URLRetaguardaServices = "https://backoffice.example/LawOfficeRetaguarda/Services";

        public static string C_URLSessionServiceBasic = "https://backoffice.example/LawOfficeBasic2";
        public static string C_URLRetaguardaBase
        {
            // Removes every "/Services" occurrence, so an address ending in /Services yields its
            // parent; for example, "host/App/Services" becomes "host/App".
            get { return C_URLRetaguardaServices.Replace("/Services", ""); }
        }

        public static void DeterminaServidorRetaguarda()
        {
            // Only settings whose keys start with ServidorRetaguarda are candidates, sorted by
            // key. The current address is added last under the key Padrao, and if no candidate
            // answers, the field keeps its value.
            var servidores = ConfigurationManager.AppSettings.AllKeys
                .Where(key => key.StartsWith("ServidorRetaguarda"))
                .OrderBy(key => key)
                .ToDictionary(key => key, key => ConfigurationManager.AppSettings[key]);

            servidores.Add("Padrao", C_URLRetaguardaServices);

            foreach (var servidor in servidores)
            {
                var url = servidor.Value;
                if (IsServiceUrlValid(ref url, "ServicoASP.asmx"))
                {
                    Constants.C_URLRetaguardaServices = url;
                    break;
                }
            }
        }

        public static void CheckAndChangeProtocolHTTPStoHTTP()
        {
            C_URLRetaguardaServices = CheckIfUsingHTTPorHTTPS(C_URLRetaguardaServices, "ServicoASP.asmx");
        }
        /// <summary>
        /// Resolves url/service back to its folder with new Uri(..., "."), so a success returns the
        /// address with a trailing slash: "host/App" becomes "host/App/". Plain http is returned
        /// without probing and with its port reset to the scheme default. Any other scheme returns
        /// url unchanged.
        /// </summary>
        public static string CheckIfUsingHTTPorHTTPS(string url, string service)
        {
            Uri uriRetaguarda = new Uri(url + "/" + service);
            var uriBuilder = new UriBuilder(uriRetaguarda);
            while (true)
            {
                if ("http" == uriRetaguarda.Scheme.ToLower())
                {
                    uriBuilder.Scheme = "http";
                    uriBuilder.Port = -1;
                    uriRetaguarda = uriBuilder.Uri;
                    return new Uri(uriRetaguarda, ".").AbsoluteUri;
                }
                if ("https" == uriRetaguarda.Scheme.ToLower())
                {
                    try
                    {
                        // Any exception from the download counts as failure; only reaching the
                        // next line counts as success.
                        var file = WSHelper.DownloadFile(uriRetaguarda, 100);
                        return new Uri(uriRetaguarda, ".").AbsoluteUri;
                    }
                    catch (System.Exception erro)
                    {
                        // A failed HTTPS check keeps the address as given; it never falls back to
                        // plain HTTP.
                        break;
                    }
                }
                break;
            }
            return url;
        }

        /// <summary>
        /// Succeeds only when a GET on url/service completes within the 15-second timeout with
        /// status 200. Other statuses, web errors and any other exception are written to the
        /// console and return false. The loop body runs once.
        /// </summary>
        public static bool IsServiceUrlValid(ref string url, string service)
        {
            var isHTTPS = url.StartsWith("https://");
            while (true)
            {
                Console.WriteLine("Verificando a conectividade com o retaguarda: {0}", url);
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url + "/" + service);
                httpRequest.Timeout = 15000;

                try
                {
                    using (HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse())
                    {
                        Console.WriteLine("Resultado da consulta: StatusCode = {0}", httpResponse.StatusCode);
                        if (httpResponse.StatusCode != HttpStatusCode.OK)
                            return false;
                    }
                }
                catch (WebException webException)
                {
                    // A certificate that fails validation makes the server invalid; the check
                    // does not fall back to plain HTTP.
                    if (webException.Status == WebExceptionStatus.TrustFailure && isHTTPS)
                    {
                        Console.WriteLine("Não foi possível se conectar utilizando HTTPS, o certificado do servidor não é válido: Url = {0}", url);
                        return false;
                    }
                    Console.WriteLine("Ocorreu um erro: Status = {0}; Detalhes = {1}", webException.Status, webException.Message);
                    return false;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Ocorreu um erro desconhecido: {0}", ex.Message);
                    return false;
                }

                break;
            }
            return true;
        }
    }
}
