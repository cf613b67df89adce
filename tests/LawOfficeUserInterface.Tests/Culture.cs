using System;
using System.Globalization;
using System.Threading;

namespace LawOfficeUserInterface.Tests
{
    /// <summary>
    /// The code was written for Brazilian regional settings: a test that depends on them
    /// sets them on its thread for its own duration.
    /// </summary>
    public sealed class BrazilianCulture : IDisposable
    {
        private readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        private readonly CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;

        public BrazilianCulture()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("pt-BR");
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = uiCulture;
        }
    }
}
