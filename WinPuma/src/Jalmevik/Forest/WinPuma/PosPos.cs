/*
 * Represents a point-of-sale terminal that starts in the NoConnect state and, through Check, tests
 * whether its host can be reached. Check first pings the configured IP and then the name. If both
 * pings fail, it tries to open a MariaDB connection to each address in turn, on a worker thread
 * bounded to 200 ms. It moves the progress value from 10 to 50 and ends in OK or HostConnectError.
 * The object parameter gives Check the WaitCallback signature.
 */
using System;
using System.Collections.Generic;
using System.Threading;


using Jalmevik.Forest;

using Jalmevik.Data;

namespace Jalmevik.Forest.WinPuma
{
    class PosPos : PosBase
    {
        public PosPos(string name, PumaListBox listbox)
            : base(name, listbox)
        {
            State = PosState.NoConnect;
        }

        public PosPos(string name, string ip, PumaListBox listbox) :
            base(name, ip, listbox)
        {
            State = PosState.NoConnect;
        }

        protected override void OnLoad()
        {
            base.OnLoad();
            Log("收银机 {0} 准备就绪。", Name);
        }

        /// <summary>
        /// The result is reported through State rather than returned; lb_return starts true, so a
        /// successful ping skips the database attempts entirely.
        /// </summary>
        public void Check(object state)
        {
            bool lb_return = true;
            WorkingProgressValue = 10;

            // The `as` cast leaves hostip null when the property is missing or is not a string.
            string hostip = (Properties["ipaddress"] as string);
            Log("IP: {0}", hostip);

            //check ping
            if (base_function.ping(hostip) || base_function.ping(Name))
            {
                //do nothing.
            }
            else
            {
                //check direct database connect or not.
                var ips = new List<string> { hostip, Name };
                // Tries the IP before the name and stops at the first success, so lb_return holds
                // the outcome of the last address tried.
                foreach (var ip in ips)
                {
                    // Each attempt gets its own event, and the worker sets it in finally whether
                    // Open succeeded or threw.
                    var signal = new AutoResetEvent(false);
                    // Captured by the lambda and read only after the event was signalled, so by
                    // then it holds the worker's result.
                    bool lb_connected = true;
                    var thread = new Thread
                    (
                        () =>
                        {
                            // A background thread cannot keep the process alive if a connection
                            // attempt hangs past its timeout.
                            Thread.CurrentThread.IsBackground = true;

                            try
                            {
                                using (SQLDbConnection sqlca = new SQLDbConnection())
                                {
                                    sqlca.DBMS = "MariaDB";
                                    sqlca.ServerIP = ip;
                                    sqlca.ServerName = ip;
                                    sqlca.Logid = Program.opt.GetString("POS", "Logid");
                                    sqlca.LogPass = Program.opt.GetString("POS", "LogPass");
                                    sqlca.Database = "maxpos";
                                    sqlca.ServerPort = "3306";
                                    sqlca.Open();

                                    //disconnect automatically.
                                }
                            }
                            catch (Exception)
                            {
                                //something error.
                                lb_connected = false;
                            }
                            finally
                            {
                                if (signal != null) signal.Set();
                            }
                        }
                    );
                    thread.Start();

                    // Waits 200 ms per address, so two timeouts cost about 400 ms. A timed-out
                    // worker keeps running and its result is ignored, and the event stays open so
                    // its late Set still has a target.
                    if (!signal.WaitOne(200))
                    {
                        //timeout.
                        lb_return = false;
                    }
                    else
                    {
                        signal.Close();
                        signal = null;
                        lb_return = lb_connected;
                        if (lb_return) break;
                    }
                }

                // Reached only after both pings failed and every database attempt timed out or
                // threw.
                if (!lb_return)
                {
                    Log("主机连接失败");
                    State = PosState.HostConnectError;
                    return;
                }
            }

            //connection success.
            Log("主机连接成功");
            WorkingProgressValue = 50;

            // tests finished.
            State = PosState.OK;
        }
    }

}
