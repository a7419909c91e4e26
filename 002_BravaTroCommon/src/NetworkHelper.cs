/*
 * Checks and waits for reachability of the web service and compares the client version. Each check
 * makes its own service instance. WaitForInternetConnection repeats CheckInternetConnection with
 * growing pauses.
 */
namespace BravaTro.Common
{
    using System;
    using System.Net;
    using System.Threading;
    using System.Net.NetworkInformation;
    using BravaTro.Common.Service;

    public static class NetworkHelper
    {
        //Visszatérési érték jelöli az internetkapcsolat megléétt
        public static bool CheckInternetConnection()
        {
            // A WebException means the service cannot be reached and is not logged. Any other
            // exception is logged and also counts as no connection.
            try
            {
                MKService service = new MKService();
                service.Ping();
            }
            catch (WebException)
            {
                return false;
            }
            catch (Exception ex)
            {
                ErrorReport.WriteError("Hiba az internetkapcsolat ellenőrzése során", ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Blocks until a ping succeeds. The pause starts at 1 s and doubles each time more than
        /// 300 s have passed since the last doubling, and it stops growing at 256 s. After about
        /// five failing minutes the pause is 2 s.
        /// </summary>
        public static void WaitForInternetConnection()
        {
            DateTime checkStart = DateTime.Now;
            int seconds = 1;
            while (!NetworkHelper.CheckInternetConnection())
            {
                if (seconds < 256)
                {
                    if ((DateTime.Now - checkStart).TotalSeconds > 300)
                    {
                        checkStart = DateTime.Now;
                        seconds *= 2;
                    }
                }

                Thread.Sleep(seconds * 1000);
            }
        }

        /// <summary>
        /// Any exception returns false, the same as a version the server rejects.
        /// </summary>
        public static bool CheckVersion()
        {
            try
            {
                MKService service = new MKService();
                return service.CheckClientVersion(Constants.ClientVersion);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
