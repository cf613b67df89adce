using System;
using System.Net;
using System.Threading;
using LawOfficeUserInterface;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    /// <summary>
    /// Serves the back office's ServicoASP.asmx on 127.0.0.1:48213, the second server named in the
    /// test's app.config (the first, port 1, does not answer).
    /// </summary>
    public class BackOfficeServerTests : IDisposable
    {
        private const string Servico = "http://127.0.0.1:48213/LawOfficeRetaguarda/Services";
        private readonly HttpListener servidor = new HttpListener();
        private readonly string urlOriginal = Constants.C_URLRetaguardaServices;

        public BackOfficeServerTests()
        {
            servidor.Prefixes.Add("http://127.0.0.1:48213/");
            servidor.Start();
            new Thread(Atende) { IsBackground = true }.Start();
        }

        private void Atende()
        {
            try
            {
                while (true)
                {
                    var contexto = servidor.GetContext();
                    contexto.Response.StatusCode = contexto.Request.Url.AbsolutePath == "/LawOfficeRetaguarda/Services/ServicoASP.asmx" ? 200 : 404;
                    contexto.Response.ContentLength64 = 0;
                    contexto.Response.Close();
                }
            }
            catch (Exception) { }
        }

        public void Dispose()
        {
            servidor.Close();
            Constants.C_URLRetaguardaServices = urlOriginal;
        }

        [Fact]
        public void TheFirstServerThatAnswersIsChosen()
        {
            Constants.DeterminaServidorRetaguarda();
            Assert.Equal(Servico, Constants.C_URLRetaguardaServices);
            Assert.Equal("http://127.0.0.1:48213/LawOfficeRetaguarda", Constants.C_URLRetaguardaBase);
        }

        [Theory]
        [InlineData(Servico, "ServicoASP.asmx", true)]
        [InlineData(Servico, "Outro.asmx", false)]
        [InlineData("http://127.0.0.1:1/LawOfficeRetaguarda/Services", "ServicoASP.asmx", false)]
        public void ServiceIsValidOnlyWhenItAnswersOk(string url, string servico, bool valido)
        {
            var usada = url;
            Assert.Equal(valido, Constants.IsServiceUrlValid(ref usada, servico));
            Assert.Equal(url, usada);
        }

        [Theory]
        [InlineData("https://127.0.0.1:48213/LawOfficeRetaguarda/Services", "http://127.0.0.1/LawOfficeRetaguarda/Services/")]
        [InlineData("http://127.0.0.1:48213/LawOfficeRetaguarda/Services", "http://127.0.0.1/LawOfficeRetaguarda/Services/")]
        [InlineData("ftp://127.0.0.1:48213/LawOfficeRetaguarda/Services", "ftp://127.0.0.1:48213/LawOfficeRetaguarda/Services")]
        public void HttpsFallsBackToHttp(string url, string esperado)
        {
            Assert.Equal(esperado, Constants.CheckIfUsingHTTPorHTTPS(url, "ServicoASP.asmx"));
        }
    }
}
