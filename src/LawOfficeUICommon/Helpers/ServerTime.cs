using System;

namespace LawOfficeUICommon.Helpers
{
    /// <summary>
    /// Relógio do servidor como o cliente o conhece: a data e hora que os filtros de período
    /// tomam por "hoje". O cliente não recebe outra fonte de hora, então é o relógio local.
    /// </summary>
    public static class ServerTime
    {
        public static DateTime Now
        {
            get { return DateTime.Now; }
        }
    }
}
