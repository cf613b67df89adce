using System;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using LawOfficeUserInterface;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    /// <summary>
    /// Serves the back office's ServicoASP.asmx on 127.0.0.1:48213, the second server named in the
    /// test's app.config (the first, port 1, does not answer), and HTTPS on 127.0.0.1:48214 with a
    /// self-signed certificate that no machine trusts.
    /// </summary>
    public class BackOfficeServerTests : IDisposable
    {
        private const string Servico = "http://127.0.0.1:48213/LawOfficeRetaguarda/Services";
        private const string ServicoNaoConfiavel = "https://127.0.0.1:48214/LawOfficeRetaguarda/Services";
        private const string CertificadoPfx = "MIIJSQIBAzCCCQ8GCSqGSIb3DQEHAaCCCQAEggj8MIII+DCCA68GCSqGSIb3DQEHBqCCA6AwggOcAgEAMIIDlQYJKoZIhvcNAQcBMBwGCiqGSIb3DQEMAQMwDgQITh4iCCS9DZYCAggAgIIDaIsMQiOu7Bl1sLSoYx89eGgLnsWYgjvttPceiuQ2Ll2MQ0QAVSv8iLYRzygRRLGOIHfAv52JpLCZja1vFnnxwTgH4+J1pZvZvD+DmnD3kEBoDGrnvKN/4oumxlh+/U1YXnx0c6fOKy49n0HKyJHlqMSvhMKjWLuw7POrj3UKo7QaLIEMOh2AyKVuPLm0d7TQYCVRsnwMRxmhRTy64xSictfScyIzLXTKpfXBYypEk3tChJwxtCsEsaR+/CyYd5G2H3qOaV93Oi7TBVbeL1+ABEYwicdGDoRjG92BzcvpGiXPW9dZuRLzviknqTWNxll4BhNceC1Z6ZaGA9o7/gJFH5+Sn1rzEeDE5U+uEWXe/AYc1mr3lVUbj0noM46Zaeud0PaXaWFKqVIVlOscr/VhX8jT8L2OxTpRLIhuyxYR/xtSy5tCKL84W0Pg94duh1gT0sDWEKKQX24RxgDvae+3QWeFrL2mv+lMNAczZQFUkr9W9+TnuybWKo9hoTIbX3LAOedTFjb9dHgXkD0Eb7VfCKpFvA4VJ+e2nXpG+KCZzpto7d90EHy/xw800+PqU0gbJAirg7dcNw1jHd5TG8qjQb3IB0c7Cw4ljqs9TctlKUCARF3XYKW3a6AZO9p4mEHnqp41g40h59CVrIzlcC/hx8yDTx/GkVmN1alkF9hMv66kNK9sYTeJlhRyW3+O3rC03JEnl8SLoYCTZKbuF+d0ddtLHQHqmFCbObbk2BKQBQcia4EtxMPpXPIIrkAj0DXjEXaPH+HomdYvIoJKizuhG3vVknxMf0WPk3vUCV9nD7f0BwKuHx4AMKk3ZIrDx++c+fYTI/7PmLi/zlwnIgtDn1pjE4xFQWwPBr81+5/KPsoTH0/VLyB4SjiFSpN0i6LvI95iZz8ByNtfkkBYi7Jov5Hl0iY4xSNq1u/7SvTSaTy5GhDWP+kHT18e1NrOlsjiTqTgwllscubk83/lmuSAU6TqtrJ7UKWGQaERczVyIut1jNs3Cz/bYpRTNVrDHK4YM4/L/8thly/Zh4HQBbYqCVziQOT6k9EiwBpNr5jj1IMFq2jLBpDHoMoR4U+SwvJd2Lsji2JAAiWsSThee2ywfzaF/0nkEQgN2mTV7/fJMRXQnT38cMVUbUVKhaRxdToFM8lugDc+nqFzMIIFQQYJKoZIhvcNAQcBoIIFMgSCBS4wggUqMIIFJgYLKoZIhvcNAQwKAQKgggTuMIIE6jAcBgoqhkiG9w0BDAEDMA4ECI5SSri5LWpDAgIIAASCBMjdDhgrRK7g6uNVQWsqqFRr1Iu/zTNhBoL3X15ieSHntyijzQ8vYlDAVzH6odaJqUoOnC9Sjq2psHHdwLLlrLz07E86xY/7G7qfzWlfRUJh6DIE3H/I613ndLI+QYRh1uS82GZqMRhjkUgdxVcBFFcpMQluJREqkiiRy4/kmZ6z0y2RlhUQyu0DK6jR9E6gArdxbpZXFdIIlmvZQJEi2Z4XfWVztyEBmxS5hee+aApOlO5SGSRumzdmeZr9Ed5LunuiY2sqNZAHsgpcJAyMXivvMJHMA6IdWB8LfHRxPhqzRIAY6yQizyIS3kFRhc5UoxZNBfn5V2XnC1vNhZ+udMR0Nn1qldWR2KzcO4VtL2dErEM0CTS7ORv9xboKJ90qxbva+/tJBUtb0U0McMB86NQ0+sYXly+UbPjkbHe43q++Anq/ycu4Dg2HslFQZWzccgV0Cwqbio3+sG702l7ZCetZr742bG5VzwazZbOvCbNoNEjaf4qiH0l1lHjeHmCbrjj/XbLgS3OZiIY1A6BMRF5OnwM4uDyE7AcEJ84W4WAo5JBiSup7RUi+5rdLmcbgVkIejaDVVj4I0AafJ7dyac0Qekvc4vPxihbSeW4EQpr7Yvaj6KyaJYeM2akKboB8T2V+JNFjOoLChAO5dZeSEFqbW9BnlFxqytsXTW47gYzd2Cm3FEFRUJgoc9QTZHYIRYjHYzPpzezgM+6Sy/7aNPRZIpAiTL0lkbNF8Bf4EbcaM4ZEZZtleYdA5XAko0O3UEoo/Y4EMzWETxilnSBvVgB1jigmQsOBxCGKILBN4u9glugsA4IOf4pGnJ2W0iJo3lod0tRwc2yJjCL9YSCtiWryy8VJeldnLDcGNDK/pYwEzI/rneb/UTFfgLWEPfz920cof4ACDH3NM8QCy4FdwmAFCI1mx9aoMuwsXO8QEKIpMpaxcDYY2gkmhDkFUi42FQJyRBMT89Cp4uuM6kwKHoQJYsUAzpGVpOCTc+GGwM4hsx/gD+KdaWMt+NqjpzRmXWJbHZFuyqPSwrumaEeQE1qhCFw4W6ldwGlHbMLg7EsetQSg5ou5SM2NeaY5V0gR1BgsSvP4fVwyoorEIYyQfGujaX4Ujy/8K1ptfYjSWI/8IVWK1lAziKa2sXH0y9gHtZVQ8Bm/oiT1U3m8jEeXXLrhYl52id5CDzzP/a7v82ggaoMK1+Cipc646lN6EbdTyEse3/5EGCQ/tEjQDqBpXFSlgC5YpmT8fHc6ezqMi0RADMEog31rSTU6FOV7TRjYUL4ZsgsATxCiDhGbG/ybBrp8Vtgn1Y+P11DrSv6RwOs6k3wEJH79ODUvf82psmV15mBvoF0BsIuztSjSl4WoOjN60HcRFBeD64Iw4jx7fkRmguZaEH+Qp7BNpM84Mx0IHgRjAJQZMjLuWe+xnl/2z9zHJsH4sAf64PAFoqRnn4KGRWG19MBqsDaOWFBscDO70AwqXyPNtjg8VeOW/DAOUmuiGaJ70jJwkTx1+3CmHNV2PqWJy8WNtkaVQdCz8TAKik8zihtriVl4B1eFueKM0v86bhPbsBCtMKPW2oPRwZWRBDElzi7uIZ66E3Xjhf5ku7zI0gtjierNuoP8F5k892jFEDSQEd2OXHAxJTAjBgkqhkiG9w0BCRUxFgQUsXgqgz+juENe1g22Xx7bv+tKZU8wMTAhMAkGBSsOAwIaBQAEFLGo6z+m32feNNDgRjM2ZGDLK6UBBAjyzdmxhdR5RwICCAA=";
        private readonly HttpListener servidor = new HttpListener();
        private readonly TcpListener servidorTls = new TcpListener(IPAddress.Loopback, 48214);
        private readonly X509Certificate2 certificado = new X509Certificate2(Convert.FromBase64String(CertificadoPfx), "");
        private readonly string urlOriginal = Constants.C_URLRetaguardaServices;

        public BackOfficeServerTests()
        {
            servidor.Prefixes.Add("http://127.0.0.1:48213/");
            servidor.Start();
            new Thread(Atende) { IsBackground = true }.Start();
            servidorTls.Start();
            new Thread(AtendeTls) { IsBackground = true }.Start();
        }

        private void AtendeTls()
        {
            try
            {
                while (true)
                    using (var cliente = servidorTls.AcceptTcpClient())
                    using (var tls = new SslStream(cliente.GetStream()))
                        try { tls.AuthenticateAsServer(certificado); } catch (Exception) { }
            }
            catch (Exception) { }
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
            servidorTls.Stop();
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
        [InlineData(ServicoNaoConfiavel, "ServicoASP.asmx", false)]
        public void ServiceIsValidOnlyWhenItAnswersOkOverATrustedConnection(string url, string servico, bool valido)
        {
            var usada = url;
            Assert.Equal(valido, Constants.IsServiceUrlValid(ref usada, servico));
            Assert.Equal(url, usada);
        }

        [Theory]
        [InlineData(ServicoNaoConfiavel, ServicoNaoConfiavel)]
        [InlineData("http://127.0.0.1:48213/LawOfficeRetaguarda/Services", "http://127.0.0.1/LawOfficeRetaguarda/Services/")]
        [InlineData("ftp://127.0.0.1:48213/LawOfficeRetaguarda/Services", "ftp://127.0.0.1:48213/LawOfficeRetaguarda/Services")]
        public void HttpsThatFailsItsCheckIsNotSwitchedToHttp(string url, string esperado)
        {
            Assert.Equal(esperado, Constants.CheckIfUsingHTTPorHTTPS(url, "ServicoASP.asmx"));
        }
    }
}
