/*
 * Wraps the client end of a local named pipe that exchanges UTF-8 text messages. connectToPipe
 * must run first: it creates the stream, waits up to two seconds for the server and switches to
 * message read mode. SendMessageToPipe and RecieveMessageFromPipe then use that stream and report
 * failure by returning false instead of throwing. DestroyPipe disposes and clears the stream, and
 * Dispose and the finalizer both go through it, so repeated calls do nothing more.
 */
using System;
using System.IO.Pipes;
using System.Linq;
using System.Text;

namespace UserTestWindow
{
    class IPCClient : IDisposable
    {
        public IPCClient(string pipeName)
        {
            this.pipeName = pipeName;
        }

        ~IPCClient()
        {
            DestroyPipe();
        }

        public bool connectToPipe()
        {
            // "." targets the local machine, and InOut lets this one stream both write and read.
            namedPipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.None);

            try
            {
                // Only a timeout is caught here, so any other connection error reaches the caller.
                namedPipe.Connect(2000);
            }
            catch(System.TimeoutException)
            {
                return false;
            }

            // Message read mode is what lets the receive loop use IsMessageComplete to find where
            // one message ends.
            namedPipe.ReadMode = PipeTransmissionMode.Message;

            return namedPipe.IsConnected;
        }

        public bool SendMessageToPipe(string toSend)
        {
            // Send a request from client to server
            try
            {
                // The whole string goes out in one Write call; any exception, including a null
                // stream when no connection was made, becomes false.
                byte[] _buffer = System.Text.Encoding.GetEncoding("utf-8").GetBytes(toSend);
                namedPipe.Write(_buffer, 0, _buffer.Length);
            }
            catch
            {
                return false;
            }

            return true;
        }

        public bool RecieveMessageFromPipe(ref string message)
        {
            try
            {
                const int BUFFER_SIZE = 1024;
                byte[] _buffer = new byte[BUFFER_SIZE];
                byte[] message_bytes = new byte[0];

                // Chunks of up to 1024 bytes are appended until the current message is fully read;
                // a 2500-byte message takes reads of 1024, 1024 and 452 bytes, and the last chunk
                // is trimmed to 452 before joining.
                do
                {
                    int bytesRead = namedPipe.Read(_buffer, 0, BUFFER_SIZE);

                    if (bytesRead < BUFFER_SIZE)
                    {
                        _buffer = _buffer.Take(bytesRead).ToArray();
                    }

                    message_bytes = message_bytes.Concat(_buffer).ToArray();
                }
                while (!namedPipe.IsMessageComplete);


                message = Encoding.UTF8.GetString(message_bytes);
                
                // An empty message, such as from a read of zero bytes, counts as failure, which
                // ends the caller's receive loop.
                if (string.IsNullOrEmpty(message))
                {
                    return false;
                }
                
                Console.WriteLine(String.Format("{0}: Received: {1}.", pipeName, message));
            }
            catch (Exception e)
            {
                Console.WriteLine("AsyncReceive ERROR: {0}", e.Message);
                return false;
            }


            return true;
        }

        /// <summary>
        /// Returns false only when Dispose throws, and in that case the field stays set.
        /// </summary>
        public bool DestroyPipe()
        {
            if (namedPipe != null)
            {
                try
                {
                    namedPipe.Dispose();
                    namedPipe = null;
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }

        //-----------------------------------------------------------------------------
        //-  IDISPOSABLE PART
        //-----------------------------------------------------------------------------
        public void Dispose()
        {
            DestroyPipe();

        }

        //-----------------------------------------------------------------------------
        //-  PRIVATE STUFF
        //-----------------------------------------------------------------------------
        private string pipeName;
        NamedPipeClientStream namedPipe = null;
    }
}
