/*
 * Exposes a host application's status, file totals, foreground switching, file queueing and last
 * error to remote callers, using a remotable object and a serializable file record. Each public
 * method invokes its private delegate field directly and returns that delegate's result; with
 * several handlers attached, the last handler's return value is returned. Handlers attach through
 * event accessors whose add and remove run synchronized. A sponsor keeps renewing the object's
 * remoting lease so it does not expire between calls.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;


namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScantoMobileRemote
{

	/// <summary>
	/// Serializable, so instances can travel by value through remoting inside the list given to
	/// AddFileList.
	/// </summary>
	[Serializable()]
	public class SendFile
	{
		public String filePath { get; set; }
		public String fileURI { get; set; }
		public ActionFile ActionFlag { get; set; }
		
		public enum ActionFile : int
		{
			None = 0,
			Delete = 1,
			Save = 2,
		}

		public SendFile()
		{
		}
	}


	public class RemoteObjectClass : MarshalByRefObject
	{
		public delegate int NotifyStatusHandler();
		public delegate int NotifyTotalFileNumberHandler();
		public delegate long NotifyTotalFileSizeHandler();
		public delegate bool NotifyForegroundHandler();
		public delegate bool NotifyFileListHandler( ArrayList sendfilelist );
		public delegate String NotifyLastErrorMessageHandler();
		
		/// <summary>
		/// Each field is null until a handler is added, and removing the last handler makes it null
		/// again.
		/// </summary>
		private NotifyStatusHandler NotifyStatusEvent;
		private NotifyTotalFileNumberHandler NotifyTotalFileNumberEvent;
		private NotifyTotalFileSizeHandler NotifyTotalFileSizeEvent;
		private NotifyForegroundHandler NotifyForegroundEvent;
		private NotifyFileListHandler NotifyFileListEvent;
		private NotifyLastErrorMessageHandler NotifyLastErrorMessageEvent;

		public RemoteObjectClass()
		{
		}

		/// <summary>
		/// Wraps the default lease and attaches a sponsor, so the lease is renewed instead of
		/// ending after its initial time.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			System.Runtime.Remoting.Lifetime.ILease lease =
				(System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
			// Registers the sponsor only while the lease is still in its initial state, when it is
			// first created.
			if( lease.CurrentState ==
				System.Runtime.Remoting.Lifetime.LeaseState.Initial )
			{
				lease.Register( new ExtensionSponsor() );
			}

			return lease;
		}
		
		public class ExtensionSponsor :
			MarshalByRefObject, System.Runtime.Remoting.Lifetime.ISponsor
		{
			public ExtensionSponsor()
			{
			}
			
			/// <summary>
			/// Called by the lease manager when the lease runs out; returning the initial lease
			/// time extends it by that full period each time.
			/// </summary>
			public TimeSpan Renewal(
				System.Runtime.Remoting.Lifetime.ILease lease )
			{
				return lease.InitialLeaseTime;
			}
		}

		public event NotifyStatusHandler NotifyStatus
		{
			// Synchronized locks on this instance, so concurrent add and remove calls cannot lose
			// an update to the delegate field.
			[MethodImpl( MethodImplOptions.Synchronized )]
			add
			{
				NotifyStatusEvent += value;
			}
			
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove
			{
				NotifyStatusEvent -= value;
			}
		}

		public int GetStatus()
		{
			// Requires a subscribed handler: invoking the null field throws
			// NullReferenceException, and the same holds for every Get, Set and Add method below.
			return NotifyStatusEvent();
		}
				
		public event NotifyTotalFileNumberHandler NotifyTotalFileNumber
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add
			{
				NotifyTotalFileNumberEvent += value;
			}
			
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove
			{
				NotifyTotalFileNumberEvent -= value;
			}
		}

		public int GetTotalFileNumber()
		{
			return NotifyTotalFileNumberEvent();
		}
				
		public event NotifyTotalFileSizeHandler NotifyTotalFileSize
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add
			{
				NotifyTotalFileSizeEvent += value;
			}
			
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove
			{
				NotifyTotalFileSizeEvent -= value;
			}
		}

		public long GetTotalFileSize()
		{
			return NotifyTotalFileSizeEvent();
		}

		public event NotifyForegroundHandler NotifyForeground
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add
			{
				NotifyForegroundEvent += value;
			}
			
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove
			{
				NotifyForegroundEvent -= value;
			}
		}

		public bool SetForeground()
		{
			return NotifyForegroundEvent();
		}

		public event NotifyFileListHandler NotifyFileList
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add
			{
				NotifyFileListEvent += value;
			}

			[MethodImpl( MethodImplOptions.Synchronized )]
			remove
			{
				NotifyFileListEvent -= value;
			}
		}
		
		public bool AddFileList( ArrayList sendfilelist )
		{
			// The handler's boolean reply is passed back to the remote caller unchanged.
			return NotifyFileListEvent( sendfilelist );
		}
		
		public event NotifyLastErrorMessageHandler NotifyLastErrorMessage
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add
			{
				NotifyLastErrorMessageEvent += value;
			}

			[MethodImpl( MethodImplOptions.Synchronized )]
			remove
			{
				NotifyLastErrorMessageEvent -= value;
			}
		}
		
		public String GetLastErrorMessage()
		{
			return NotifyLastErrorMessageEvent();
		}
	}
}
