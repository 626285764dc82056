using System;
using System.ServiceProcess;

namespace NetSchedulerService
{
    /// <summary>
    /// The scheduler service: runs the program's saved scheduler tasks with no window. Started by
    /// mono-service (or the service manager) it is a service; "--console" runs it until Enter or
    /// the end of its input.
    /// </summary>
    class Program : ServiceBase
    {
        EngineAndProvidersManager _Manager;

        Program()
        {
            ServiceName = "NetSchedulerService";
        }

        static void Main(string[] args)
        {
            Program s = new Program();
            if (args.Length > 0 && args[0] == "--console")
            {
                s.OnStart(args);
                Console.ReadLine();
                s.OnStop();
            }
            else
                Run(s);
        }

        protected override void OnStart(string[] args)
        {
            _Manager = new EngineAndProvidersManager();
            _Manager.Start();
        }

        protected override void OnStop()
        {
            _Manager.Stop();
        }
    }
}
