/*
 * Checks LawOfficeCertificatePolicy.CheckValidationResult. It accepts any certificate reported
 * with problem code 0. Under the CnNaoConfere code it accepts only a certificate whose subject CN
 * is the transfer host. The subjects come from a certificate subclass that returns a fixed name.
 */
using System.Security.Cryptography.X509Certificates;
using LawOfficeUserInterface;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class CertificatePolicyTests
    {
        private const int CnNaoConfere = unchecked((int)0x800B010F);

        /// <summary>
        /// GetName is overridden so a test can supply any subject string without a real
        /// certificate.
        /// </summary>
        private class Certificado : X509Certificate
        {
            private readonly string nome;
            public Certificado(string nome) { this.nome = nome; }
            public override string GetName() { return nome; }
        }

        [Fact]
        public void TransferHostIsAcceptedDespiteANameMismatch()
        {
            var politica = new LawOfficeCertificatePolicy();
            Assert.True(politica.CheckValidationResult(null, new Certificado("C=BR, O=Tormeto, CN=www.transfer-service.example"), null, CnNaoConfere));
        }

        /// <summary>
        /// Code 0 passes any name. The host's CN matches in any letter case, in any position and
        /// with spaces around it. The test fails the host when it appears only in O, a longer name
        /// that starts with the host, another problem code and a null certificate.
        /// </summary>
        [Theory]
        [InlineData("CN=qualquer.example", 0, true)]
        [InlineData("CN=WWW.Transfer-Service.example, O=Tormeto", CnNaoConfere, true)]
        [InlineData("O=Tormeto, CN= www.transfer-service.example ", CnNaoConfere, true)]
        [InlineData("CN=outro.example, O=www.transfer-service.example", CnNaoConfere, false)]
        [InlineData("O=www.transfer-service.example", CnNaoConfere, false)]
        [InlineData("CN=www.transfer-service.example.evil", CnNaoConfere, false)]
        [InlineData("CN=www.transfer-service.example", unchecked((int)0x800B0101), false)]
        [InlineData(null, CnNaoConfere, false)]
        public void OnlyAValidCertificateOrTheTransferHostPasses(string nome, int problema, bool aceito)
        {
            var certificado = nome == null ? null : new Certificado(nome);
            Assert.Equal(aceito, new LawOfficeCertificatePolicy().CheckValidationResult(null, certificado, null, problema));
        }
    }
}
