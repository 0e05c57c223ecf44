/*
 * Extends Driver520 to open a device through either a local HID transport or a transport acquired
 * from a remote server, chosen by whether the path contains RemoteServer.ChannelPage. Open and
 * Close both hold the inherited mLockSem, and Close reuses the path stored by Open to pick the
 * matching release.
 */
using System;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Classes.Remote
{
	public class RemoteDriver520 : Driver520
	{
		private RemoteClient mClient;
		private string mPath;

		public RemoteDriver520()
			: base()
		{
			mClient = new RemoteClient();
		}

		public override bool Open(string path)
		{
			bool opened = false;
			// Kept so that Close later takes the same local or remote release route.
			mPath = path;
			try
			{
				mLockSem.WaitOne();
				ITransportProtocol transport = CreateTransport(path);
				opened = OpenTransport(transport, path);
				// Assigned even when opening returned false, so a later Close still releases the
				// acquired transport.
				mTransport = transport;
			}
			catch (Exception ex)
			{
				this.CallExceptionOccured(ex);
				opened = false;
			}
			finally
			{
				mLockSem.Release();
			}
			return opened;
		}

		public override void Close()
		{
			try
			{
				mLockSem.WaitOne();
				// Nothing to close when no path was opened yet or the transport is already closed.
				if (mTransport != null && mPath != null)
					CloseTransport(mTransport, mPath);
				mTransport = null;
			}
			finally
			{
				mLockSem.Release();
			}
		}

		private ITransportProtocol CreateTransport(string path)
		{
			ITransportProtocol transport = null;
			if (IsLocalPath(path))
			{
				transport = CreateLocalTransport(path);
			}
			if (IsRemotePath(path))
			{
				transport = CreateRemoteTransport(path);
			}
			return transport;
		}

		private bool IsRemotePath(string path)
		{
			return path.Contains(RemoteServer.ChannelPage);
		}

		private bool IsLocalPath(string path)
		{
			return !path.Contains(RemoteServer.ChannelPage);
		}

		private ITransportProtocol CreateRemoteTransport(string path)
		{
			// Group 1 runs through the last occurrence of ChannelPage, because .+ is greedy, and
			// is the server address. An optional slash is skipped, and group 3, the rest, is the
			// device path, which is empty when nothing follows.
			var regex = new System.Text.RegularExpressions.Regex(string.Format(@"^(.+{0})(\/)?(.+)?", RemoteServer.ChannelPage));
			if (regex.IsMatch(path))
			{
				var match = regex.Match(path);
				var remotePath = match.Groups[1].Value;
				var localPath = match.Groups[3].Value;
				mClient.Connect(remotePath);
				var transport = mClient.AcquireTransport(localPath);
				return transport;
			}
			return null;
		}

		private ITransportProtocol CreateLocalTransport(string path)
		{
			var transport = new LocalHidTransport();
			return transport;
		}

		private bool OpenTransport(ITransportProtocol transport, string path)
		{
			if (IsRemotePath(path))
			{
				var regex = new System.Text.RegularExpressions.Regex(string.Format(@"^(.+{0})(\/)?(.+)?", RemoteServer.ChannelPage));
				if (regex.IsMatch(path))
				{
					var match = regex.Match(path);
					var localPath = match.Groups[3].Value;
					// Only the device part is passed on, since the server address was already used
					// to acquire the transport.
					return transport.Open(localPath);
				}
			}
			return transport.Open(path);
		}

		private void CloseTransport(ITransportProtocol transport, string path)
		{
			if (IsRemotePath(path))
			{
				var regex = new System.Text.RegularExpressions.Regex(string.Format(@"^(.+{0})(\/)?(.+)?", RemoteServer.ChannelPage));
				if (regex.IsMatch(path))
				{
					var match = regex.Match(path);
					var localPath = match.Groups[3].Value;
					// A remote transport is handed back to the client rather than closed, and the
					// connection made in CreateRemoteTransport is then dropped.
					mClient.ReleaseTransport(localPath);
					mClient.Disconnect();
					return;
				}
			}
			else
			{
				transport.Close();
			}
		}
	}
}
