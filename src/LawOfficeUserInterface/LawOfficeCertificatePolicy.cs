using System;
using System.Net;

namespace LawOfficeUserInterface
{
	public class LawOfficeCertificatePolicy : ICertificatePolicy
	{
		/// <summary>
		/// Accepts only a zero problem code, or a name mismatch whose CN equals the Transfere host.
		/// Any exception, such as a null certificate, falls through to rejection.
		/// </summary>
		public bool CheckValidationResult(ServicePoint srvPoint,
			System.Security.Cryptography.X509Certificates.X509Certificate certificate,
			WebRequest request, int certificateProblem) 
		{
			try
			{
				// Aceita se não tiver problema na validação do certificado
				if (certificateProblem == 0)
					return true;
				// Aceita se o problema for CERT_E_CN_NO_MATCH e o certificado for do Transfere
				if (certificateProblem == unchecked((int)0x800B010F))
				{
					// Localiza o termo 'CN=' que indica o nome da entidade no certificado
					string cert = certificate.GetName();
					int pos = cert.IndexOf("CN=");
					if (pos >= 0)
					{
						// "CN=" is three characters long. The name ends at the next comma, or at
						// the end of the string when CN is the last field.
						string cn = cert.Substring(pos + 3);
						int end = cn.IndexOf(',');
						if (end >= 0)
							cn = cn.Substring(0, end);
						// Verifica o Host do Serviço Web do Transfere
						if (string.Equals(cn.Trim(), "www.transfer-service.example", StringComparison.OrdinalIgnoreCase))
							return true;
					}
				}
			}
			catch {}
			// Se chegou até aqui então o certificado não é aceitável
			return false;
		}
	}
}
