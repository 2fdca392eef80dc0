using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Reflection;
using System.Runtime.Remoting;
using System.IO;
using System.Diagnostics;

namespace SysaVo.WebForms.Internal {
	
	/// <summary>
	/// Stores state and output in the remote PSS service.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Calling any methods or properties that correspond to
	/// <see cref="IStateAndOutputHandler" /> results in invoking the remote
	/// object through .NET Remoting.
	/// </para>
	/// <para>
	/// When the remote object cannot be reached and fallback is not allowed, a
	/// <see cref="PssException" /> is thrown. Otherwise the file output handler
	/// is used for a while.
	/// </para>
	/// <para>
	/// <see cref="PssOutputHandler" /> uses an HTTP handler to output content
	/// stored in the PSS. When <see cref="PssOutputHandler" /> instances are
	/// created, the HTTP handler is registered with
	/// <see cref="DispatcherHttpHandler" />. The HTTP handler then fetches the
	/// content from the PSS object.
	/// </para>
	/// </remarks>
	/// <seealso cref="IStateAndOutputHandler" />
	public sealed class PssOutputHandler : Multiton<PssOutputHandler>,
		IStateAndOutputHandler {
		#region Fields

		// We need to lock this when accessing the remote service.
		private object syncRoot = new Object();

		// For tracing
		private const int traceID = 5;
		private const string ErrorEntryId = "ErrorState"; 

		/// <summary>
		/// The channel used to communicate with the remote PSS.
		/// </summary>
		private IChannel m_channel;

		/// <summary>
		/// The URL of the remote PSS service.
		/// </summary>
		private string m_serviceUrl;

		/// <summary>
		/// Determines whether the PSS object is able to delay output.
		/// </summary>
		private bool m_delayedOutput;

		/// <summary>
		/// The name of the channel type followed by the name of its assembly.
		/// </summary>
		private string m_channelType = 
			"System.Runtime.Remoting.Channels.Tcp.TcpChannel,System.Runtime.Remoting";

		/// <summary>
		/// Whether the authenticated user is passed to the PSS.
		/// </summary>
		private bool m_authenticate = true;

		/// <summary>
		/// Whether the fallback handler should be used in case the PSS host
		/// is unavailable.
		/// </summary>
		private bool m_allowFallback = true;

		/// <summary>
		/// Holds the license data sent to the PSS.
		/// </summary>
		private LicenseState m_licenseState;

		/// <summary>
		/// Time of the latest failure to communicate with PSS.
		/// </summary>
		private DateTime m_errorTime;

		/// <summary>
		/// When set to <code>true</code>, PSS communication should not be
		/// attempted because of a previous error.
		/// </summary>
		private bool m_hasServiceError; 

		/// <summary>
		/// The remote service object (calls methods from the remote PSS).
		/// Use the <varstock>Service</varstock> property to get the actual remote
		/// object since it is lazily initialized.
		/// </summary>
		private volatile IPssService m_service;

		/// <summary>
		/// The fallback handler, a <see cref="FileOutputHandler" />, which
		/// is used in case PSS is not available. It is created in
		/// <see cref="Initialize" />.
		/// </summary>
		private volatile IStateAndOutputHandler m_fallbackHandler;

		#endregion
		#region Constructors

		/// <summary>
		/// Constructs a default <see cref="PssOutputHandler" />.
		/// </summary>
		public PssOutputHandler() {
			m_serviceUrl = "tcp://localhost:8087/PssService";

			// Register handler to output dynamic content
			PssHttpHandler.Register();
		}

		#endregion
		#region Private methods

		/// <summary>
		/// Registers the appropriate client channel.
		/// </summary>
		private void RegisterChannel() {

			// Contains the array with channel type name and assembly.
			string[] s = m_channelType.Split(',');

			// Get only the assembly name.
			string assemblyName = s[1].Trim();

			// The remoting assembly is taken from a known type. Otherwise,
			// load the assembly by name.
			Assembly asm;
			if (assemblyName == "System.Runtime.Remoting") {

				asm = typeof(TcpChannel).Assembly;

			} else {

				AssemblyName partialAssemblyName = new AssemblyName(assemblyName);

				asm = Assembly.Load(partialAssemblyName);
			}

			try {
				// Try to get the type given the channel type arguments.
				Type channelType = asm.GetType(s[0].Trim(), false, true);

				// Get the constructor for the registered channel type.
				ConstructorInfo cinfo = channelType.GetConstructor(Type.EmptyTypes);

				// Instantiate the channel type dynamically
				// and cast it to the remoting interface.
				m_channel = cinfo.Invoke(BindingFlags.Default, null,
					new object[0], null) as IChannel;

				// Now attempt to register the channel.
				if (m_channel != null) {
					try {
						ChannelServices.RegisterChannel(m_channel, false);
					} catch (RemotingException) {
						// Do nothing because the channel is already registered.
					}
				}
			} catch (Exception e) {
				TraceManager.TraceEvent(TraceEventType.Error,
					"Cannot initialize remoting channel (PSS): {0}", e.Message);
			}
		}

		private IPssService Service {
			get {
				if (m_service != null)
					return m_service;
				lock (syncRoot) {
					if (m_service == null) {
						try {
							m_service = (IPssService)Activator.GetObject(
								typeof(IPssService),
								m_serviceUrl);
							// Send license parameters if license is defined.
							if (m_licenseState.GetActivated()) {
								m_service.ActivateLicense(
									m_licenseState.GetProductKey(),
									m_licenseState.GetSerial(),
									m_licenseState.GetDays(),
									m_licenseState.GetEnabled());
							}
						} catch {
							m_delayedOutput = false;
							throw;
						}
						m_delayedOutput = m_service.DelayedOutput;
					}
					return m_service;
				}
			}
		}

		private IStateAndOutputHandler FallbackHandler {
			get {
				return (m_hasServiceError) ? m_fallbackHandler : null;
			}
		}

		private bool DelayedOutput {
			get {
				try {
					return (m_delayedOutput) && (Service != null);
				} catch (Exception e) {
					FailAndTrace(e, "DelayedOutput");
					return false;
				}
			}
		}

		/// <summary>
		/// Acquires the user that will be used on the PSS proxy object.
		/// </summary>
		/// <returns></returns>
		internal string CurrentUser() {
			if (m_authenticate)
				return ServerUtils.GetAutenticatedUser();
			return String.Empty;
		}

		private void FailAndTrace(Exception e, string method) {

			string message = String.Format("Failed calling remote PSS method {0} at {1}",
				method,
				m_serviceUrl);

			// Leave service down until next retry.
			m_service = null;

			// If fallback is allowed, just trace the error.
			if (m_allowFallback) {
				TraceManager.TraceEvent(TraceEventType.Warning,
					"{0}\n{1}", message, e.Message);

				// Activate fallback until next retry
				m_hasServiceError = true;
				m_errorTime = DateTime.Now;
				return;
			}

			// Otherwise give the developer an error message.
			throw new PssException(message, e);
		}

		#endregion
		#region IStateAndOutputHandler Members

		/// <summary>
		/// Builds the URL through which the content of an entry is served.
		/// </summary>
		public string GetContentUrl(string id, string type, string mimeType) {
			return PssHttpHandler.Instance.BuildUrl(
				id, type, mimeType, MultitonKey);
		}

		/// <summary>
		/// Stores the license data that is sent to the PSS when the remote
		/// object is created. Only the first call has an effect.
		/// </summary>
		/// <param name="productKey">The product key.</param>
		/// <param name="license">The license of this output handler instance.</param>
		public void ActivateLicense(string productKey, ILicense license) {
			if (m_licenseState.GetActivated())
				return;
			lock (syncRoot) {
				if (m_licenseState.GetActivated())
					return;

				string userCountValue = license.GetExtraValue("NS");
				int userCount = 1;

				// An unreadable count is taken as one user.
				if (!String.IsNullOrEmpty(userCountValue) &&
					!Int32.TryParse(userCountValue, out userCount))
					userCount = 1;

				m_licenseState.SetProductKey(productKey);
				m_licenseState.SetSerial(license.Serial);
				m_licenseState.SetDays(userCount);
				m_licenseState.SetEnabled(license.Expires);
				m_licenseState.SetActivated(true);
			}
		}

		/// <summary>
		/// Gets and sets the URL of the remote PSS service.
		/// </summary>
		/// <value>
		/// The URL of the remote PSS service.
		/// </value>
		public string ServiceUrl {
			get {
				return m_serviceUrl;
			}
			set {
				m_serviceUrl = value;
			}
		}

		/// <summary>
		/// Finds out whether the PSS is reachable through remoting.
		/// </summary>
		/// <returns><code>True</code> if PSS is running, <code>false</code> otherwise.</returns>
		/// <remarks>
		/// Since we're dealing with a remote object, we need to call any method
		/// to make sure it's up and running.
		/// </remarks>
		public bool PingService() {
			try {
				bool ping = Service.DelayedOutput;
			} catch {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Initializes the output handler: reads its settings, registers the
		/// remoting channel and prepares the fallback handler.
		/// </summary>
		/// <param name="configSettings"></param>
		[CLSCompliant(false)]
		public void Initialize(IPersistReader configSettings) {
			if (configSettings != null) {
				if (configSettings.OpenElement("PssOutput")) {
					configSettings.Read("Channel", ref m_channelType);
					configSettings.Read("ServiceUrl", ref m_serviceUrl);
					configSettings.Read("Authenticate", ref m_authenticate);
					configSettings.Read("AllowFallback", ref m_allowFallback);
					configSettings.CloseElement();
				}
			}
			RegisterChannel();

			// This handler uses the <see cref="FileOutputHandler" />
			// in case PSS is unavailable
			m_fallbackHandler =
				Multiton<FileOutputHandler>.GetInstance(MultitonKey);
			m_fallbackHandler.Initialize(configSettings);
		}

		/// <summary>
		/// Returns this handler, or the fallback handler shortly after a
		/// PSS failure.
		/// </summary>
		/// <returns>The instance of the handler.</returns>
		[CLSCompliant(false)]
		public IStateAndOutputHandler GetInstance() {
			// Check the instance when it's possible that the PSS has been
			// restarted.
			if (m_hasServiceError) {
				TimeSpan elapsed = DateTime.Now - m_errorTime;
				if (elapsed.TotalMinutes >= 5) {
					// Retry, reset error state
					m_hasServiceError = false;
					return this;
				} else {
					// Not too long since the error, use fallback handler
					return FallbackHandler;
				}
			}
			return this;
		}

		/// <summary>
		/// Saves the viewstate to the PSS.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="state"></param>
		/// <param name="length"></param>
		/// <param name="delayedOutputAttributes"></param>
		/// <returns></returns>
		public string SaveState(string id, byte[] state, int length,
			DelayedOutputAttributes delayedOutputAttributes) {
			if (!m_hasServiceError) {
				try {
					id = Service.SaveState(m_licenseState.GetProductKey(), id,
						CurrentUser(), state, delayedOutputAttributes);
					return (id != null) ? id : ErrorEntryId;
				} catch (Exception e) {
					// Don't try again in this instance until the timeout
					FailAndTrace(e, "SaveState");
					return FallbackHandler.SaveState(id, state, length,
						delayedOutputAttributes);
				}
			}
			return FallbackHandler.SaveState(id, state, length,
				delayedOutputAttributes);
		}
		
		/// <summary>
		/// Loads the state stored in the PSS for a specific ID.
		/// </summary>
		/// <param name="id">The ID of the entry.</param>
		/// <returns>The binary data, which was serialized already.</returns>
		public byte[] LoadState(string id) {
			if (!m_hasServiceError) {
				int length;
				try {
					return Service.LoadState(id, CurrentUser(), out length);
				} catch (Exception e) {
					// Don't try again in this instance until the timeout
					FailAndTrace(e, "LoadState");
					return FallbackHandler.LoadState(id);
				}
			}
			return FallbackHandler.LoadState(id);
		}

		/// <summary>
		/// Creates a <see cref="CachedOutputStream" /> that keeps the written
		/// data in memory and stores it in the PSS when the stream is closed.
		/// When no <paramref name="id" /> is given, a new entry is requested
		/// from the PSS.
		/// </summary>
		/// <param name="id">The ID of the entry, or null to create a new one.</param>
		/// <param name="writerType"></param>
		/// <param name="mimeType"></param>
		/// <param name="fileExtension"></param>
		/// <param name="contentUrl"></param>
		/// <returns></returns>
		/// <exception cref="PssException" />
		public Stream CreateOutputStream(ref string id, string writerType,
			string mimeType, string fileExtension, out string contentUrl) {

			if (m_hasServiceError) {
				return FallbackHandler.CreateOutputStream(ref id,
					writerType, mimeType, fileExtension, out contentUrl);
			}

			string userID = this.CurrentUser();
			bool requestContentType = id != null;

			if (!requestContentType) {
				try {
					id = Service.SaveState(m_licenseState.GetProductKey(), null, 
						userID, null, null);
				} catch (Exception e) {
					// Don't try again in this instance until the timeout
					FailAndTrace(e, "CreateOutputStream");
					Stream replyStream = FallbackHandler.CreateOutputStream(ref id,
						writerType, mimeType, fileExtension, out contentUrl);
					return replyStream;
				}
			}
			if (id == null || id == ErrorEntryId) {
				throw new PssException(
					"PSS refused to save control state. Check Event Log for more information.");
			}
			contentUrl = GetContentUrl(id, writerType, mimeType);
			return new CachedOutputStream(this, userID, id, writerType, mimeType);
		}

		/// <summary>
		/// See <see cref="IStateAndOutputHandler" />.
		/// </summary>
		public bool GetDelayedOutput(string id, string writerType,
			string mimeType, out string contentUrl) {
			if (m_hasServiceError) {
				contentUrl = null;
				return false;
			}
			if (DelayedOutput && id != null && id != ErrorEntryId) {
				contentUrl = GetContentUrl(id, writerType, mimeType);
				return true;
			}
			// Fall back to other output handler (does not allow for delayed
			// output).
			contentUrl = null;
			return false;
		}

		/// <summary>
		/// Removes the ID to free memory.
		/// </summary>
		/// <param name="id">The identity of the entry that is to be removed.</param>
		public void RemoveEntry(string id) {
			if (!m_hasServiceError) {
				try {
					Service.RemoveEntry(id);
				} catch (Exception e) {
					FailAndTrace(e, "RemoveEntry");
					FallbackHandler.RemoveEntry(id);
				}
				return;
			}
			FallbackHandler.RemoveEntry(id);
		}
		#endregion
		#region Private types

		/// <summary>
		/// Holds the license data passed to the PSS.
		/// </summary>
		private struct LicenseState {
			private bool m_activated;
			private string m_productKey;
			private string m_serial;
			private int m_days;
			private bool m_enabled;

			public bool GetActivated() {
				return m_activated;
			}

			public void SetActivated(bool value) {
				m_activated = value;
			}

			public string GetProductKey() {
				return m_productKey;
			}

			public void SetProductKey(string value) {
				m_productKey = value;
			}

			public string GetSerial() {
				return m_serial;
			}

			public void SetSerial(string value) {
				m_serial = value;
			}

			public int GetDays() {
				return m_days;
			}

			public void SetDays(int value) {
				m_days = value;
			}

			public bool GetEnabled() {
				return m_enabled;
			}

			public void SetEnabled(bool value) {
				m_enabled = value;
			}
		}

		/// <summary>
		/// This class wraps a memory stream in order to dump its data in the PSS
		/// when the Close method is invoked.
		/// </summary>
		private sealed class CachedOutputStream : MemoryStream {
			private string m_id;
			private string m_writerType;
			private string m_mimeType;
			private string m_userID;
			private bool m_saved;
			private PssOutputHandler m_pss;
           
			/// <summary>
			/// Constructs a <see cref="CachedOutputStream" /> instance.
			/// </summary>
			/// <param name="pss"></param>
			/// <param name="userID"></param>
			/// <param name="id"></param>
			/// <param name="writerType"></param>
			/// <param name="mimeType"></param>
			public CachedOutputStream(PssOutputHandler pss, string userID,
				string id, string writerType, string mimeType) {
				m_pss = pss;
				m_id = id;
				m_writerType = writerType;
				m_mimeType = mimeType;
				m_userID = userID;
			}
			
			/// <summary>
			/// Closes the memory stream and dumps its data in the PSS.
			/// </summary>
			public override void Close() {
				base.Close();
				if (m_saved)
					return;
				m_pss.Service.SaveOutput(m_id, m_userID, m_writerType,
					m_mimeType, ToArray(), true);
				m_saved = true;
			}
		}

		/// <summary>
		/// Receives the <see cref="DispatcherHttpHandler" /> requests to
		/// obtain content from the PSS service.
		/// </summary>
		private sealed class PssHttpHandler : Singleton<PssHttpHandler>,
			System.Web.IHttpHandler {
			#region Fields

			/// <summary>
			/// The method string to register with the <see cref="DispatcherHttpHandler" />.
			/// </summary>
			private const string Method = "LoadPssOutput.axd";

			// Used to invalidate URLs.
			private long m_counter = 0;

			#endregion
			#region Methods

			/// <summary>
			/// Registers the handler with the dispatcher.
			/// </summary>
			public static void Register() {
				DispatcherHttpHandler.RegisterHandler(Method, Instance);
			}

			/// <summary>
			/// Processes the request, which may be for any content type.
			/// </summary>
			/// <param name="context"></param>
			public void ProcessRequest(System.Web.HttpContext context) {
				System.Web.HttpRequest request = context.Request;
				System.Web.HttpResponse response = context.Response;
				string id = request.QueryString["id"];
				string prodKey = request.QueryString["prodkey"];
				string type = request.QueryString["type"];
				string mimeType = request.QueryString["mime"];

				// Attempt to obtain the entry from the PSS.
				byte[] data;
				try {
					int statusCode;
					PssOutputHandler pss = Multiton<PssOutputHandler>.GetInstance(prodKey);
					data = pss.Service.LoadOutput(id, pss.CurrentUser(),
						type, mimeType, out statusCode);
					if (data == null) {
						response.StatusCode = statusCode;
						return;
					}

					// We MUST bypass any cache used. Or at least allow the ID to be
					// overwritten with the same content during usage.
					response.Cache.SetCacheability(System.
						Web.HttpCacheability.NoCache);
					response.ContentType = mimeType;
					// Make sure we have content. The PSS may not have sent the
					// response.
					if (data.Length > 0) {
						response.BinaryWrite(data);
					}
				} catch (Exception e) {
					TraceManager.TraceEvent(TraceEventType.Error, e,
						"Error obtaining PSS output");
					response.StatusCode = 400;
				}
			}

			public bool IsReusable {
				get { return true; }
			}

			public string BuildUrl(string id, string type, string mimeType,
				string prodKey) {
				return DispatcherHttpHandler.BuildUrl(Method,
					new KeyValuePair<string, string>[] {
						new KeyValuePair<string, string>("id", id),
						new KeyValuePair<string, string>("type",
							System.Web.HttpUtility.UrlEncode(type)),
						new KeyValuePair<string, string>("mime",
							System.Web.HttpUtility.UrlEncode(mimeType)),
						new KeyValuePair<string, string>(
							"prodkey", prodKey),
						// Invalidate URL so that previous requests won't result from
						// the client's browser cache.
						new KeyValuePair<string, string>(
							"c", (m_counter++).ToString())
					});
			}
			#endregion
		}
		#endregion
	}
}
