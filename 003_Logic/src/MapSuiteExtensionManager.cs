/*
 * Sends file commands, such as a copy, to a separate helper executable that is started elevated,
 * over either a loopback TCP socket or a WCF named pipe. All state is static and shared through a
 * lazily created singleton: whether the helper is running, which transport is in use, and the
 * socket buffers. Open starts the helper and blocks on a named event whose name it passes to the
 * helper. ExecuteCommand opens on demand, sends the command text, and counts a reply of "ok" or a
 * Success result as success. If a command throws, the helper is killed, the transport flips to the
 * other kind, a new helper is started for it and the command is sent once more.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading;

namespace DalreNia.ProductCenter
{
    internal class MapSuiteExtensionManager
    {
        /// <summary>
        /// True once a helper has been started and its event has been set. Close and the failure
        /// path clear it, so the next command starts a fresh helper.
        /// </summary>
        private static bool registryIsStart = false;
        /// <summary>
        /// Starts as Socket and flips to the other kind each time a command throws. StartServerSide
        /// passes its name to the helper, so it must be set before a restart.
        /// </summary>
        private static CommunicationType communicationType = CommunicationType.Socket;

        /// <summary>
        /// The socket transport connects to this loopback address and port for every command.
        /// </summary>
        private static int server_port = 9100;
        private static string server_ip = "127.0.0.1";
        /// <summary>
        /// Size of both socket buffers. A reply is read with one Receive call, so at most 1024
        /// bytes of it are decoded.
        /// </summary>
        private static int buffer_size = 1024;

        private static Socket client_socket = null;
        /// <summary>
        /// Cleared at the start of every ExecuteCommand, so an "ok" left from an earlier socket
        /// command cannot make a later pipe command look successful.
        /// </summary>
        private static string clientReceiveStr = null;
        private static byte[] clientSendBytes = new byte[buffer_size];
        private static byte[] clientReceiveBytes = new byte[buffer_size];

        /// <summary>
        /// Endpoint used whenever the transport is WcfNamedPipe.
        /// </summary>
        private static readonly string serverAddress = "net.pipe://127.0.0.1/MapSuiteProductCenterExtension";

        private static MapSuiteExtensionManager instance;

        private MapSuiteExtensionManager()
        {
        }

        public static MapSuiteExtensionManager Instance
        {
            get
            {
                // Not locked. Close sets the field back to null, so the next call builds a new
                // object; it still shares every static field with the old one.
                return instance ?? (instance = new MapSuiteExtensionManager());
            }
        }

        /// <summary>
        /// Does nothing while a helper is marked as started. Otherwise it kills any running helper
        /// processes, then starts a new one and waits for it.
        /// </summary>
        public void Open()
        {
            if (!registryIsStart)
            {
                this.Close();

                // A fresh GUID per start gives each helper its own event name, so an event left by
                // an earlier helper is never reused.
                String guid = Guid.NewGuid().ToString();
                EventWaitHandle waitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, guid);
                StartServerSide(guid);
                // Blocks with no timeout until the event named by the GUID is set; the event
                // starts unset and is manual-reset.
                waitHandle.WaitOne();
                waitHandle.Dispose();
                registryIsStart = true;
            }
        }

        public bool CopyFile(string sourceFile, string destFile, bool overwrite)
        {
            // The command is one comma-separated string; for example CopyFile("a.txt", "b.txt",
            // true) sends "CopyFile,a.txt,b.txt,True", since a bool formats as True or False.
            var command = string.Format("CopyFile,{0},{1},{2}", sourceFile, destFile, overwrite);
            return ExecuteCommand(command);
        }

        private bool ExecuteCommand(string commandString)
        {
            // Starts as None so that on the socket path only the reply text decides the result.
            CommandResult commandResult = CommandResult.None;
            clientReceiveStr = null;
            if (!registryIsStart)
            {
                this.Open();
                registryIsStart = true;
            }

            try
            {
                if (communicationType == CommunicationType.Socket)
                {
                    // A new socket is made and connected for each command and closed once the
                    // reply is read.
                    client_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    IPEndPoint ipEndPoint = new IPEndPoint(IPAddress.Parse(server_ip), server_port);
                    //Connect to server
                    client_socket.Connect(ipEndPoint);
                    //Sending commands to the server
                    clientSendBytes = Encoding.Unicode.GetBytes(commandString);
                    client_socket.Send(clientSendBytes, clientSendBytes.Length, SocketFlags.None);

                    int receivedCount = 0;
                    // Receive blocks until data arrives; it returns 0 when the peer closes without
                    // sending, which gives an empty reply and therefore a false result.
                    while ((receivedCount = client_socket.Receive(clientReceiveBytes, clientReceiveBytes.Length, SocketFlags.None)) < 0)
                    {
                        Thread.Sleep(10);
                    }

                    clientReceiveStr = Encoding.ASCII.GetString(clientReceiveBytes, 0, receivedCount);
                    client_socket.Close();
                }
                else if (communicationType == CommunicationType.WcfNamedPipe)
                {
                    var address = new EndpointAddress(serverAddress);
                    var binding = new NetNamedPipeBinding();
                    // Quotas are raised to their maximum and both timeouts are set to
                    // TimeSpan.MaxValue, so a long-running command is never cut off by a size
                    // limit or timeout.
                    binding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                    binding.ReaderQuotas.MaxDepth = int.MaxValue;
                    binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                    binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                    binding.ReceiveTimeout = TimeSpan.MaxValue;
                    binding.MaxReceivedMessageSize = int.MaxValue;
                    var factory = new ChannelFactory<IProductCenterHost>(binding, address);
                    var client = factory.CreateChannel();
                    ((IContextChannel)client).OperationTimeout = TimeSpan.MaxValue;
                    commandResult = client.ExecuteCommand(commandString);
                    factory.Close();
                }

                // Success requires the exact reply "ok", with no trailing newline, or
                // CommandResult.Success from the pipe.
                return (clientReceiveStr == "ok" || commandResult == CommandResult.Success);
            }
            catch (Exception ex)
            {
                // On any failure the helper is killed and the flag cleared, then the command is
                // retried once on the other transport. An exception during the retry is not caught
                // here and propagates to the caller.
                Logger.Error(ex.ToString());
                this.Close();
                registryIsStart = false;
                if (communicationType == CommunicationType.WcfNamedPipe)
                {
                    // The transport is changed before the restart so that StartServerSide tells
                    // the new helper to use sockets.
                    communicationType = CommunicationType.Socket;

                    // registryIsStart was just cleared, so this block always runs and a new helper
                    // is started before the retry.
                    if (!registryIsStart)
                    {
                        String guid = Guid.NewGuid().ToString();
                        EventWaitHandle waitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, guid);
                        StartServerSide(guid);
                        waitHandle.WaitOne();
                        waitHandle.Dispose();
                        registryIsStart = true;
                    }

                    client_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    IPEndPoint iPEndPoint = new IPEndPoint(IPAddress.Parse(server_ip), server_port);
                    client_socket.Connect(iPEndPoint);
                    //Sending commands to the server
                    clientSendBytes = Encoding.Unicode.GetBytes(commandString);
                    client_socket.Send(clientSendBytes, clientSendBytes.Length, SocketFlags.None);

                    int receivedCount = 0;
                    while ((receivedCount = client_socket.Receive(clientReceiveBytes, clientReceiveBytes.Length, SocketFlags.None)) < 0)
                    {
                        Thread.Sleep(10);
                    }

                    clientReceiveStr = Encoding.ASCII.GetString(clientReceiveBytes, 0, receivedCount);
                    client_socket.Close();
                }
                else if (communicationType == CommunicationType.Socket)
                {
                    // A socket failure switches to the named pipe. The helper is restarted in pipe
                    // mode the same way as above.
                    communicationType = CommunicationType.WcfNamedPipe;

                    if (!registryIsStart)
                    {
                        String guid = Guid.NewGuid().ToString();
                        EventWaitHandle waitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, guid);
                        StartServerSide(guid);
                        waitHandle.WaitOne();
                        waitHandle.Dispose();
                        registryIsStart = true;
                    }

                    var address = new EndpointAddress(serverAddress);
                    var binding = new NetNamedPipeBinding();
                    binding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                    binding.ReaderQuotas.MaxDepth = int.MaxValue;
                    binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                    binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                    binding.ReceiveTimeout = TimeSpan.MaxValue;
                    binding.MaxReceivedMessageSize = int.MaxValue;
                    var factory = new ChannelFactory<IProductCenterHost>(binding, address);
                    var client = factory.CreateChannel();
                    ((IContextChannel)client).OperationTimeout = TimeSpan.MaxValue;
                    commandResult = client.ExecuteCommand(commandString);
                    factory.Close();
                }

                // Same success test as the first attempt. After a pipe retry clientReceiveStr is
                // still null, so only commandResult counts.
                return (clientReceiveStr == "ok" || commandResult == CommandResult.Success);
            }
        }

        /// <summary>
        /// Kills every process with the helper's name, including any not started by this class. It
        /// then resets the flag and the singleton.
        /// </summary>
        public void Close()
        {
            var processes = Process.GetProcessesByName("MapSuiteProductCenterExtension");
            if (processes.Length > 0)
            {
                foreach (var process in processes)
                {
                    process.Kill();
                }
            }

            registryIsStart = false;
            instance = null;
        }

        /// <summary>
        /// With UseShellExecute and the "runas" verb, Windows starts the helper elevated, which may
        /// show a consent prompt. The executable is looked for beside the product center XML file.
        /// The arguments are the event name and the transport name, for example "&lt;guid&gt;
        /// Socket".
        /// </summary>
        private static void StartServerSide(String waitEventHandleId)
        {
            ProcessStartInfo processStartInfo = new ProcessStartInfo();
            processStartInfo.UseShellExecute = true;
            processStartInfo.CreateNoWindow = true;
            processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            processStartInfo.Verb = "runas";
            processStartInfo.FileName = Path.Combine(Path.GetDirectoryName(GlobalSettings.ProductCenterXmlPath), "MapSuiteProductCenterExtension.exe");
            try
            {
                // The transport name comes from the current static field, so it reflects any
                // switch made in ExecuteCommand.
                var arguments = string.Format(CultureInfo.InvariantCulture, "{0} {1}", waitEventHandleId, Enum.GetName(typeof(CommunicationType), communicationType));
                processStartInfo.Arguments = arguments;
                Process.Start(processStartInfo);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
                var arguments = string.Format(CultureInfo.InvariantCulture, "{0} {1}", waitEventHandleId, Enum.GetName(typeof(CommunicationType), CommunicationType.WcfNamedPipe));
                processStartInfo.Arguments = arguments;
                Process.Start(processStartInfo);
            }
        }
    }
}
