using System;
using System.Drawing;
using System.Collections;
using System.Resources;
using System.Windows.Forms;
using System.Data;
using System.IO;
using Microsoft.Win32;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using System.Text.RegularExpressions;
using System.Text;

namespace ixvetix
{
	/// <summary>
	/// Summary description for comms.
	/// </summary>
	public class comms
	{
		/* We need this reference back so we can manipulate the UI */
		private main _main;
		
		public main _Main
		{
			get
			{
				return _main;
			}
		}

		public Queue SendQ
		{
			get
			{
				return this.sendQ;
			}
			set
			{
				this.sendQ = value;
			}
		}

		public Queue RecvQ
		{
			get
			{
				return this.recvQ;
			}
			set
			{
				this.recvQ = value;
			}
		}

		public Socket ClientSocket
		{
			get
			{
				return this.clientSocket;
			}
		}

		public ircTx IrcTx
		{
			get
			{
				return this.irctx;
			}
		}

		/* For currently unsent Messages */
		protected Queue sendQ = new Queue();

		/* For messages that haven't been handled/splitted yet */
		protected Queue recvQ = new Queue();

		/* This variable is set to false whenever we want to disconnect from the
		Server. This will cause communication with the IRC Server NOT to display
		a disconnect message in a message box when the socket closes */
		protected bool alertOnDisconnect = true;

		/* for communication with the Server */
		protected Socket clientSocket;

		/* This timer handles the sending. */
		protected System.Timers.Timer sendTimer;

		protected RecvAction recvAction;

		protected ircTx irctx;

		public comms(main m)
		{
			_main = m;
			recvAction = new RecvAction(m, this);
		}

		/* This function shows a simple Message Box to the user for debugging purposes */
		protected void Error(String message)
		{
			MessageBox.Show(message, "Error");
		}

		protected void addConnectingText(String message)
		{
			_main.BeginInvoke(new main.AddConnectingText(_main.OnAddConnectingText), new object[]{ new object[]{ message } });
		}

		/* We need this nested class in order to keep track of the timeout
		 * for connection with the server. */
		public class CommsTimeoutThread
		{
			protected main _main;
			protected int timeOut;

			/// <summary>
			/// Runs on a background thread. If the UI has reached the connected or welcome tab by
			/// the time the sleep ends, the connection counts as made and nothing is closed.
			/// </summary>
			protected void timeOutThread()
			{
				// The timeout is in seconds, so a value of 30 sleeps for 30000 ms.
				Thread.Sleep(this.timeOut * 1000);
				if(_main.TabPanes.SelectedTab == _main.TabConnected ||
					_main.TabPanes.SelectedTab == _main.TabWelcome)
					return;
				// Mcomms is still null while a first login through the proxy is reaching it.
				if(_main.Mcomms != null)
					_main.Mcomms.CloseSocket();
				MessageBox.Show("The connection timeout time has been reached\nTry increasing your timeout time in preferences.",
					"Connection Timed Out", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				// The tab switch is marshalled to the UI thread with BeginInvoke, because this
				// thread does not own the form.
				_main.BeginInvoke(new main.NoArgDelegate(_main.OnGoToWelcome));
			}

			public CommsTimeoutThread(main m, int timeOut)
			{
				this._main = m;
				this.timeOut = timeOut;
				// The thread is stored on main so other code can reach it, and IsBackground keeps
				// it from holding the process open at exit.
				m.Timeout = new Thread(new ThreadStart(timeOutThread));
				m.Timeout.IsBackground = true;
				m.Timeout.Start();
			}
		}


		/* This function connects to a socket and handles the 
		 * initial connection Protocol. If the Connection fails
		 * it returns false and returnCode contains the reason */
		public bool ConnectSocket(out String returnCode)
		{
			try
			{
				/* Start to resolve DNS */
				Dns.BeginResolve(main.ios.userDetails.CurrentServer,
					new AsyncCallback(resolvCallBack), null);
				addConnectingText("Beginning DNS Resolutions for "+main.ios.userDetails.CurrentServer+"\r\n");
			} catch (Exception e)
			{
				returnCode = e.Message;
				return false;
			}
			returnCode = "Connect Called OK";
			return true;
		}


		/* This function is called when the DNS resolve is successfull. */
		protected void resolvCallBack(IAsyncResult ar)
		{
			// CloseSocket was called before DNS resolved (a timeout or Cancel), so no connection
			// is made.
			if(!alertOnDisconnect)
				return;
			try
			{
				/* Get the IPEndPoint with the resolved Address && port */
				IPEndPoint ipep = new IPEndPoint(
					Dns.EndResolve(ar).AddressList[0],
					main.ios.userDetails.CurrentPort);
				addConnectingText("Resolution solved\r\n");
				/* Create a socket */
				clientSocket = new Socket(
					ipep.AddressFamily,
					SocketType.Stream,
					ProtocolType.Tcp);
				clientSocket.Blocking = false;
				addConnectingText("Attempting Connection to "
					+ main.ios.userDetails.CurrentServer + ":"+
					main.ios.userDetails.CurrentPort);
				/* Start Asynchronous connection */
				clientSocket.BeginConnect(
					ipep,
					new AsyncCallback(connectCallBack),
					clientSocket);
			} catch (Exception e)
			{
				_main.BeginInvoke(new main.NoArgDelegate(_main.OnGoToWelcome));
				Error(e.Message);
			}
		}

		
		/* This function is called when we are using an already connected telnet socket */
		public void TelnetSocketConnect(Socket telnetSocket)
		{
			try
			{
				clientSocket  = telnetSocket;
				// Queued text is flushed every 500 ms, so a message added just after a tick can
				// wait up to half a second.
				sendTimer     = new System.Timers.Timer(500);
				sendTimer.Elapsed += new ElapsedEventHandler(send);
				sendTimer.Start();
				// Receiving must start before Register and SendNick queue their lines, so that
				// replies arriving on the first tick are not missed.
				recv(telnetSocket);
				_main.DisconnectMenu(true);

				/* Start registering with the server */
				irctx = new ircTx(_main, this);
				irctx.Register();
				irctx.SendNick();
				
			} catch (Exception e)
			{
				_main.BeginInvoke(new main.NoArgDelegate(_main.OnGoToWelcome));
				Error(e.Message);
			}
		}

		/* This function is called when the socket on which we are trying
		 * to connect to returns, or succeeds.
		 * when it succeeds, we start sending NICK & USER commands to
		 * the Server Register this connection with the IRC Server */
		protected void connectCallBack(IAsyncResult ar)
		{
			try
			{
				/* Get the socket from the state object */
				Socket client = (Socket)ar.AsyncState;
				/* End the connection */
				client.EndConnect(ar);
				/* Start sending data with a timer */

				sendTimer     = new System.Timers.Timer(500);
				sendTimer.Elapsed += new ElapsedEventHandler(send);
				sendTimer.Start();
				
				/* Start receiving data */
				recv(client);
				_main.DisconnectMenu(true);

				/* Start registering with the server */
				irctx = new ircTx(_main, this);
				irctx.Register();
				irctx.SendNick();
				
			} catch (Exception e)
			{
				_main.BeginInvoke(new main.NoArgDelegate(_main.OnGoToWelcome));
				Error(e.Message);
			}
		}

		/* This function is called when the sending timer has passed an interval */
		protected void send(object sender, ElapsedEventArgs eea)
		{
			this.dosend();
		}

		protected void dosend()
		{
			// Returns early on an empty queue, so a tick with nothing to send never touches the
			// socket.
			if(sendQ.Count == 0)
				return;
			// Once the socket is no longer connected the timer stops, but the messages already
			// queued are still taken and handed to BeginSend.
			if(!clientSocket.Connected)
				sendTimer.Stop();
			String message = "";
			
			lock(sendQ.SyncRoot)
			{
				// Every queued message is joined into one buffer. Each message must carry its own
				// line ending, since none is added here.
				while(sendQ.Count > 0)
					message += sendQ.Dequeue();
			}
			// Text is sent as ASCII, so any character outside 0 to 127 goes out as '?'.
			byte[] byteBuffer = Encoding.ASCII.GetBytes(message);
			// Waits until the text is handed over, so that CloseSocket's flush is sent before the
			// socket closes.
			clientSocket.BeginSend(byteBuffer, 0, byteBuffer.Length, 0,
				new AsyncCallback(sendCallBack), this.clientSocket).AsyncWaitHandle.WaitOne();
		}

		public void CloseSocket()
		{
			try
			{
				// The flag is cleared first, so the receive failure caused by this close does not
				// show a disconnect box.
				this.alertOnDisconnect = false;
				this.sendTimer.Stop();
				// Pending text is flushed before the close. Failures in the flush are ignored, so
				// Close always runs once the socket exists; before DNS has resolved it does not.
				dosend();
			}catch{}
			if(this.clientSocket != null)
				this.clientSocket.Close();	
		}

		/* This function is called when a message on the given socket has been written */
		protected void sendCallBack(IAsyncResult ar)
		{
			try
			{
				Socket client = (Socket)ar.AsyncState;
				client.EndSend(ar);
			} catch (Exception)
			{
			}
		}

		/* Adds a message to the send queue (thread safe) */
		public void AddMessageToSendQueue(String message)
		{
			lock (sendQ.SyncRoot)
			{
				sendQ.Enqueue(message);
			}
		}

		/* Returns 0 if all is well */
		protected int processQueue()
		{
			interpret messageInterpreted;
			// The lock is held while every message is handled, so a handler that queues more
			// received text on the same thread gets back in, because C# locks allow the same
			// thread to re-enter.
			lock (recvQ.SyncRoot)
			{
				while (recvQ.Count > 0)
				{
					messageInterpreted = new interpret();
					messageInterpreted.messageDetails((String) recvQ.Dequeue());
					recvAction.DoAction(messageInterpreted);
				}
			}
			return 0;
		}

		/* This class is used throughout the scope of an connection
		 * and used in the Async read function */
		protected class StateObject
		{
			public Socket workSocket = null;

			/* Size of the buffer */
			public const int BufferSize = 1024;

			/* buffer to store messages */
			public byte[] buffer = new byte[BufferSize];

			/* stringbuilder to convert buffer to text */
			public StringBuilder sb = new StringBuilder();

			protected comms _comms;

			public StateObject(comms c)
			{
				this._comms = c;
			}
		
			public int QueueItems()
			{
				_comms._Main.BeginInvoke(new main.AddDebugText(_comms._Main.OnAddDebugText),
					new object[]{ new object[]{sb.ToString()} });
				// Splitting on CRLF leaves a trailing part after the last CRLF. It is empty when
				// the chunk ended on a line break, and otherwise it is a partial line. For
				// example, "A\r\nB" gives ["A","B"]: "A" is queued and "B" stays in sb.
				String[] messages = Regex.Split(sb.ToString(), "\r\n");
				sb = new StringBuilder();
				String[] newarr;
				// A part that is not empty is an unfinished line and is kept in the new sb for the
				// next read. Only complete lines are queued.
				if(!messages[messages.Length -1].Equals("\r\n") &&
					!messages[messages.Length-1].Equals(""))
				{
					sb.Append(messages[messages.Length -1]);
					if(messages.Length > 1)
					{
						newarr = new String[messages.Length-1];
						Array.Copy(messages, 0, newarr, 0, messages.Length-1);

					}else
					{
						// A chunk with no CRLF at all queues nothing, and the whole text waits in
						// sb.
						newarr = new String[0];
					}
				}else
				{
					// The chunk ended on CRLF, so the last part is the empty string and is
					// dropped.
					newarr = new String[messages.Length -1];
					Array.Copy(messages, 0, newarr, 0, messages.Length-1);
				}
				lock(_comms.RecvQ.SyncRoot)
				{
					for(int i=0; i < newarr.Length; i++)
						_comms.RecvQ.Enqueue(newarr[i]);
				}

				if(_comms.RecvQ.Count > 0)
					_comms.processQueue();
				
				return newarr.Length;
			}
		}

		/* This function starts receiving data from the clientSocket
		 * and hands the received data to the state object for processing */
		protected void recv(Socket client)
		{
			StateObject state = new StateObject(this);
			state.workSocket = client;
			/* Begin receiving the data from the remote device. */
			client.BeginReceive(state.buffer,0 , StateObject.BufferSize, 0,
				new AsyncCallback(recvCallBack), state);
		}

		/* This function is called whenever we start reading from the socket */
		protected void recvCallBack(IAsyncResult ar)
		{
			StateObject state = (StateObject)ar.AsyncState;
			Socket client = state.workSocket;
			int bytesRead = 0;
			try
			{
				bytesRead = client.EndReceive(ar);
			}catch
			{
				// Any receive error closes the socket. The box is shown only when the disconnect
				// was not asked for by CloseSocket.
				clientSocket.Close();
				if(alertOnDisconnect)
					Error("Disconnected from the Server");
				_main.BeginInvoke(new main.NoArgDelegate(_main.OnGoToWelcome));
				return;
			}
			// A read of zero bytes means the server closed the connection. The socket is closed
			// and the window goes back to welcome; no further receive is posted.
			if(bytesRead <= 0)
			{
				CloseSocket();
				Error("Disconnected");
				_main.BeginInvoke(new main.NoArgDelegate(_main.OnGoToWelcome));
				return;
			}else
			{
				// append the received data to to the sb
				state.sb.Append(Encoding.ASCII.GetString(state.buffer, 0, bytesRead));
				// process the received data
				state.QueueItems();
				// get more data on the socket, unless CloseSocket closed it while this data was
				// handled
				state.buffer = new byte[state.buffer.Length];
				try
				{
					client.BeginReceive(state.buffer, 0, StateObject.BufferSize, 0,
						new AsyncCallback(recvCallBack), state);
				}catch(ObjectDisposedException){}
			}
		}
	}
}
