/*
 * Tells whether the current process has a fixed process name, reading the name once and reusing it
 * on later calls.
 */
using ZalnoMex.Interfaces;
using System.Diagnostics;
using System.IO.Abstractions;

namespace CalriRo.DataProvider
{
    public class LocalIsKasseService : IIsKasseService
    {
        private string _processName;

        public bool IsKasse()
        {
            if (_processName == null)
            {
                _processName = Process.GetCurrentProcess().ProcessName;
            }
            return _processName == "MicroKasse";
        }
    }
}
