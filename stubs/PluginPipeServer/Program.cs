// Stand-in for the plug-in that runs the tests inside its host application and serves the
// named pipe that UserTestWindow reads. Usage: PluginPipeServer NAME FILE...
// It waits for the window, sends each file's text as one message, a second apart, then closes
// the pipe, which ends the window's receive loop.
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;

namespace PluginPipeServer
{
    class Program
    {
        static void Main(string[] args)
        {
            using (NamedPipeServerStream pipe = new NamedPipeServerStream(args[0], PipeDirection.InOut, 1, PipeTransmissionMode.Message))
            {
                pipe.WaitForConnection();

                for (int i = 1; i < args.Length; ++i)
                {
                    byte[] message = Encoding.UTF8.GetBytes(File.ReadAllText(args[i]));
                    pipe.Write(message, 0, message.Length);
                    Thread.Sleep(1000);
                }
            }
        }
    }
}
