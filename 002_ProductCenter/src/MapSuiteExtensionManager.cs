/*
 * Runs file operations through a separate helper process, MapSuiteProductCenterExtension, which is
 * started with the runas verb. It talks to that process over a local TCP socket or a WCF named
 * pipe. Open kills any running copy, launches a new one with the current transport and blocks on a
 * named event until it is ready. ExecuteCommand sends a comma-separated command text and counts
 * either the reply ok or CommandResult.Success as success. The transport, the started flag and the
 * connection state are static, so all callers share one helper; when a command throws, the
 * transport is flipped and the command is retried once.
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

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MapSuiteExtensionManager : IDisposable
    {
        private static MapSuiteExtensionManager instance;
        /// <summary>
        /// True once a helper has signalled that it is ready. Close and a failed command reset it,
        /// so the next command starts a helper again.
        /// </summary>
        private static bool registryIsStart = false;
        /// <summary>
        /// The transport for the next command. It starts as Socket, and ExecuteCommand flips it
        /// whenever a command throws.
        /// </summary>
        private static CommunicationType communicationType = CommunicationType.Socket;
        private static readonly string serverAddress = @"net.pipe://127.0.0.1/MapSuiteProductCenterExtension";
        private static int server_port = 9100;
        private static string server_ip = "127.0.0.1";
        /// <summary>
        /// The size of both byte buffers: only what a single Receive returns, at most 1024 bytes,
        /// is decoded as the reply.
        /// </summary>
        private static int buffer_size = 1024;
        private static Socket client_socket = null;
        private static string clientReceiveStr = null;
        private static byte[] clientSendBytes = new byte[buffer_size];
        private static byte[] clientReceiveBytes = new byte[buffer_size];

        private MapSuiteExtensionManager() { }

        /// <summary>
        /// MapSuiteExtensionManager single Instance.
        /// </summary>
        public static MapSuiteExtensionManager Instance
        {
            get
            {
                // Created lazily without locking. Dispose clears it, so the next access builds a
                // new instance.
                return instance ?? (instance = new MapSuiteExtensionManager());
            }
        }

        /// <summary>
        /// Open MapSuiteExtensionManager.
        /// </summary>
        public void Open()
        {
            if (!registryIsStart)
            {
                // In case an old version of MapSuiteExtensionManager is started.
                Close();
				string waitHandleId = Guid.NewGuid().ToString();
				// A manual-reset named event is created before the helper starts. Its random name
				// is passed as the first argument, and WaitOne blocks with no timeout until that
				// event is set.
				EventWaitHandle waitForRegistryStartEventHandle = new EventWaitHandle(false, EventResetMode.ManualReset, waitHandleId);

				StartServerSide(waitHandleId);

				waitForRegistryStartEventHandle.WaitOne();
				waitForRegistryStartEventHandle.Dispose();
				registryIsStart = true;
			}
        }

        /// <summary>
        /// Copy File
        /// </summary>
        /// <param name="sourceFile">source file</param>
        /// <param name="destFile">destination file</param>
        /// <param name="overwrite">overwrite the exist file or not</param>
        /// <returns>true or false</returns>
        public bool CopyFile(string sourceFile, string destFile, bool overwrite)
        {
            // Example: CopyFile("a.txt", "b.txt", true) sends CopyFile,a.txt,b.txt,True. Paths are
            // inserted as they are into the comma-separated text.
            string commandString = string.Format("CopyFile,{0},{1},{2}", sourceFile, destFile, overwrite);
            return ExecuteCommand(commandString);
        }

        private bool ExecuteCommand(string commandString)
        {
            CommandResult commandResult = CommandResult.None;
            // Cleared on each call so that a reply left over from an earlier command can't count
            // as success in named-pipe mode.
            clientReceiveStr = null;
            if (!registryIsStart)
            {
                Open();
                registryIsStart = true;
            }

            try
            {
                if (communicationType == CommunicationType.Socket)
                {
                    client_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    IPEndPoint ip_endpoint = new IPEndPoint(IPAddress.Parse(server_ip), server_port);
                    client_socket.Connect(ip_endpoint);

                    // The command is sent as UTF-16 (Encoding.Unicode), while the reply is decoded
                    // as ASCII. Success needs the decoded reply to be exactly ok.
                    clientSendBytes = Encoding.Unicode.GetBytes(commandString);
                    client_socket.Send(clientSendBytes, clientSendBytes.Length, SocketFlags.None);

                    int receiveNumber = 0;
                    while ((receiveNumber = client_socket.Receive(clientReceiveBytes, clientReceiveBytes.Length, SocketFlags.None)) < 0)
                    {
                        Thread.Sleep(10);
                    }

                    clientReceiveStr = Encoding.ASCII.GetString(clientReceiveBytes, 0, receiveNumber);
                    client_socket.Close();
                }
				else if (communicationType == CommunicationType.WcfNamedPipe)
				{
					EndpointAddress address = new EndpointAddress(serverAddress);

					// Quotas and timeouts are set to their maxima, so a call waits as long as the
					// helper takes.
					NetNamedPipeBinding binding = new NetNamedPipeBinding()
					{
						ReaderQuotas = {
							MaxBytesPerRead = Int32.MaxValue,
							MaxDepth = Int32.MaxValue,
							MaxStringContentLength = Int32.MaxValue,
							MaxArrayLength = Int32.MaxValue
						},
						ReceiveTimeout = TimeSpan.MaxValue,
						MaxReceivedMessageSize = 2147483647
					};

					var channel = ChannelFactory<IProductCenterHost>.CreateChannel(binding, address);
					((IContextChannel)channel).OperationTimeout = TimeSpan.MaxValue;
					commandResult = channel.ExecuteCommand(commandString);
					((IClientChannel)channel).Close();
				}

				// In socket mode commandResult stays None, and in pipe mode clientReceiveStr stays
				// null, so each mode is judged only by its own result.
				return (clientReceiveStr == "ok" || commandResult == CommandResult.Success);
            }
            catch (Exception exception)
            {
                Logger.Error(exception.ToString());
                EventLog.WriteEntry("DalreNiaProductCenter", exception.Message, EventLogEntryType.Error);

                // Any failure kills the helper and flips the transport: the named pipe falls back
                // to the socket, and the socket switches to the named pipe. The helper is
                // restarted with the new transport and the command is sent once more. An exception
                // in this retry isn't caught here and reaches the caller.
                Close();
                registryIsStart = false;
                if (communicationType == CommunicationType.WcfNamedPipe)
                {
                    // The WCF Named Pipe mode failed, so switch it to Socket mode.
                    communicationType = CommunicationType.Socket;
                    if (!registryIsStart)
                    {
                        string waitHandleId = Guid.NewGuid().ToString();
                        EventWaitHandle waitForRegistryStartEventHandle = new EventWaitHandle(false, EventResetMode.ManualReset, waitHandleId);

                        StartServerSide(waitHandleId);
                        waitForRegistryStartEventHandle.WaitOne();
                        waitForRegistryStartEventHandle.Dispose();
                        
                        registryIsStart = true;
                    }
                    client_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    IPEndPoint ip_endpoint = new IPEndPoint(IPAddress.Parse(server_ip), server_port);
                    client_socket.Connect(ip_endpoint);

                    clientSendBytes = Encoding.Unicode.GetBytes(commandString);
                    client_socket.Send(clientSendBytes, clientSendBytes.Length, SocketFlags.None);

                    int receiveNumber = 0;
                    while ((receiveNumber = client_socket.Receive(clientReceiveBytes, clientReceiveBytes.Length, SocketFlags.None)) < 0)
                    {
                        Thread.Sleep(10);
                    }

                    clientReceiveStr = Encoding.ASCII.GetString(clientReceiveBytes, 0, receiveNumber);
                    client_socket.Close();
                }
                else if (communicationType == CommunicationType.Socket)
                {
                    // The Socket mode failed, so switch it to WCF Named Pie mode.
                    communicationType = CommunicationType.WcfNamedPipe;
                    if (!registryIsStart)
                    {
                        string waitHandleId = Guid.NewGuid().ToString();
                        EventWaitHandle waitForRegistryStartEventHandle = new EventWaitHandle(false, EventResetMode.ManualReset, waitHandleId);

                        StartServerSide(waitHandleId);
                        waitForRegistryStartEventHandle.WaitOne();
                        waitForRegistryStartEventHandle.Dispose();
                        
                        registryIsStart = true;
                    }
                    EndpointAddress address = new EndpointAddress(serverAddress);

					NetNamedPipeBinding binding = new NetNamedPipeBinding()
					{
						ReaderQuotas = {
							MaxBytesPerRead = Int32.MaxValue,
							MaxDepth = Int32.MaxValue,
							MaxStringContentLength = Int32.MaxValue,
							MaxArrayLength = Int32.MaxValue
						},
						ReceiveTimeout = TimeSpan.MaxValue,
						MaxReceivedMessageSize = 2147483647
					};

					var channel = ChannelFactory<IProductCenterHost>.CreateChannel(binding, address);
                    ((IContextChannel)channel).OperationTimeout = TimeSpan.MaxValue;
                    commandResult = channel.ExecuteCommand(commandString);
                    ((IClientChannel)channel).Close();
                }

                return (clientReceiveStr == "ok" || commandResult == CommandResult.Success);
            }
        }

        /// <summary>
        /// Close real time registry.
        /// </summary>
        public void Close()
        {
            // Kills every process with the helper's name, including ones not started by this
            // manager, then marks the helper as not started.
            Process[] extensionProcesses = Process.GetProcessesByName("MapSuiteProductCenterExtension");
            if (extensionProcesses.Length > 0)
            {
                foreach (Process process in extensionProcesses)
                {
                    process.Kill();
                }
            }
            registryIsStart = false;
        }

        /// <summary>
        /// Releases all managed and unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Close();
            // Clearing the static instance lets Instance create a new manager after disposal.
            instance = null;
        }

        /// <summary>
        /// Launches the helper elevated with the runas verb, from the folder that holds the product
        /// center XML file. It passes the event name and the transport name as arguments, for
        /// example an id followed by Socket.
        /// </summary>
        private static void StartServerSide(string waitEventHandleId)
        {
            ProcessStartInfo installerProcess = new ProcessStartInfo();
            installerProcess.CreateNoWindow = true;
            installerProcess.WindowStyle = ProcessWindowStyle.Hidden;
            installerProcess.Verb = "runas";
            installerProcess.FileName = Path.Combine(Path.GetDirectoryName(GlobalSettings.Instance.DefaultProductCenterXmlFilePath), "MapSuiteProductCenterExtension.exe");

            try
            {
                // First attemp is to use the current communication type
                string arguments = string.Format(CultureInfo.InvariantCulture, "{0} {1}", waitEventHandleId, Enum.GetName(typeof(CommunicationType), communicationType));
                installerProcess.Arguments = arguments;
                Process.Start(installerProcess);
            }
            catch(Exception ex)
            {
                // If starting fails, the launch is retried with WcfNamedPipe as the argument. The
                // static communicationType isn't changed, and a second failure reaches the caller.
                Logger.Error(ex.ToString());
                EventLog.WriteEntry("DalreNiaProductCenter", ex.Message, EventLogEntryType.Error);

                // If socket mode doesn't work, next attemp is Wcf Named Pipe
                string arguments = string.Format(CultureInfo.InvariantCulture, "{0} {1}", waitEventHandleId, Enum.GetName(typeof(CommunicationType), CommunicationType.WcfNamedPipe));
                installerProcess.Arguments = arguments;
                Process.Start(installerProcess);
            }
        }
    }
}
