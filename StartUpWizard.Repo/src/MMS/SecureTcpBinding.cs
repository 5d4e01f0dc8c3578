/*
 * Builds a net.tcp custom binding from a NetTcpBinding template and chooses between two modes: a
 * streamed mode with transport security and practically unlimited sizes, or a buffered mode with
 * message security capped at 1 GiB. In buffered mode the binary encoder is replaced by a GZip
 * wrapper, and the symmetric security element, along with any secure conversation bootstrap
 * element, has its clock skew and renewal intervals stretched to one day. The wrapper compresses
 * outgoing buffered messages over 1000 bytes when that makes them smaller. It decompresses
 * incoming buffers that start with the gzip header and hands everything else straight to the inner
 * encoder. Stream reads and writes are never compressed.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.ServiceModel.Security.Tokens;
using System.Xml;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Repo.MMS
{
	/// <summary>
	///     Represents the custom binding class for secure bindings.
	/// </summary>
	public class SecureTcpBinding : CustomBinding
	{
		/// <summary>
		///     Initializes a new instance of the <see cref="SecureTcpBinding" /> class.
		/// </summary>
		/// <param name="streamed">
		///     If set to <c>true</c>, unlimited message sizes are permitted on the
		///     transport. Only use this if you really need large messages.
		///     If <c>false</c>, messages may only grow to 1 Gigabyte.
		/// </param>
		/// <param name="sendReceiveTimeout">The send receive timeout.</param>
		public SecureTcpBinding(bool streamed, TimeSpan sendReceiveTimeout)
		{
			// The NetTcpBinding is only a template: its settings take effect through
			// CreateBindingElements below, whose elements are copied into this CustomBinding, so
			// any change made to the template after that call is lost.
			var binding = new NetTcpBinding();

			// Neither the transport nor the message layer asks the client for credentials; the
			// binding relies on encryption and signing, not on client identity.
			binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;
			binding.Security.Transport.ProtectionLevel = ProtectionLevel.EncryptAndSign;
			binding.Security.Message.ClientCredentialType = MessageCredentialType.None;

			// Streamed transfer uses transport security because WCF message-level security needs
			// the whole message in memory and cannot work with streaming.
			if (streamed)
			{
				// with streaming buffers enabled
				binding.Security.Mode = SecurityMode.Transport;
				binding.TransferMode = TransferMode.Streamed;
				// In streamed mode MaxBufferSize bounds only the buffered part, such as headers;
				// 100 * 1024 * 1024 is 104,857,600 bytes.
				binding.MaxBufferSize = 100 * 1024 * 1024;
				// long.MaxValue effectively removes the total size cap, which is what the streamed
				// parameter promises.
				binding.MaxReceivedMessageSize = long.MaxValue;
				binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
				binding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
				binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
			}
			else
			{
				// without streaming buffers
				binding.Security.Mode = SecurityMode.Message;
				binding.TransferMode = TransferMode.Buffered;
				// 1024 * 1024 * 1024 is 1,073,741,824 bytes (1 GiB); it still fits in an int,
				// whose maximum is 2,147,483,647, so the constant product does not overflow.
				binding.MaxBufferSize = 1024 * 1024 * 1024;
				binding.MaxReceivedMessageSize = 1024 * 1024 * 1024;
				binding.ReaderQuotas.MaxArrayLength = 1024 * 1024 * 1024;
				binding.ReaderQuotas.MaxBytesPerRead = 1024 * 1024 * 1024;
				binding.ReaderQuotas.MaxStringContentLength = 1024 * 1024 * 1024;
			}

			// Timeouts belong to the Binding rather than to any binding element, so they are set
			// on this CustomBinding and are not taken from the template's elements.
			SendTimeout = sendReceiveTimeout;
			ReceiveTimeout = sendReceiveTimeout;
			// Open and close always get a fixed 30 seconds, whatever sendReceiveTimeout is passed.
			CloseTimeout = TimeSpan.FromSeconds(30);
			OpenTimeout = TimeSpan.FromSeconds(30);

			// This element list reflects all the template settings above; it is edited in place
			// and then copied into Elements.
			var elements = binding.CreateBindingElements();

			// modify encoding and security protocol if no streaming is selected
			if (!streamed)
			{
				// enable compression
				var encoding = elements.Find<BinaryMessageEncodingBindingElement>();

				// If the template produced no binary encoder, the list is left unchanged and no
				// compression is added.
				if (encoding != null)
				{
					// The wrapper is inserted at the old index because binding element order
					// decides how the channel stack is layered, and the encoder has to stay in the
					// same layer.
					var position = elements.IndexOf(encoding);
					elements.Remove(encoding);
					// The wrapper delegates to the original binary encoder element, so messages
					// are still binary-encoded and gzip is applied only to the resulting bytes.
					elements.Insert(position, new GZipMessageEncodingBindingElement(encoding));
				}

				// set maximum skew between server and client to one day
				var sec = elements.Find<SymmetricSecurityBindingElement>();

				if (sec != null)
				{
					// With one day of tolerance, timestamps up to 24 hours apart from local time
					// are accepted, and session keys are renewed only once a day.
					var skew = TimeSpan.FromDays(1);
					sec.LocalClientSettings.MaxClockSkew = skew;
					sec.LocalServiceSettings.MaxClockSkew = skew;
					sec.LocalClientSettings.SessionKeyRenewalInterval = skew;
					sec.LocalServiceSettings.SessionKeyRenewalInterval = skew;
					// A threshold of 100 percent means the client renews its security context
					// cookie only when the cookie's full lifetime has passed, not earlier.
					sec.LocalClientSettings.CookieRenewalThresholdPercentage = 100;

					// Under secure conversation, the initial token exchange is protected by a
					// separate bootstrap element with its own settings, so the same values are
					// repeated there; without this, the handshake would keep the default skew.
					if (sec.ProtectionTokenParameters is SecureConversationSecurityTokenParameters secureConversation)
					{
						var bootstrap = secureConversation.BootstrapSecurityBindingElement;
						bootstrap.LocalClientSettings.MaxClockSkew = skew;
						bootstrap.LocalServiceSettings.MaxClockSkew = skew;
						bootstrap.LocalClientSettings.SessionKeyRenewalInterval = skew;
						bootstrap.LocalServiceSettings.SessionKeyRenewalInterval = skew;
						bootstrap.LocalClientSettings.CookieRenewalThresholdPercentage = 100;
					}
				}
			}

			// initialize binding
			foreach (var element in elements) Elements.Add(element);
		}

		/// <summary>
		///     Internally used class for easy GZip encoding of messages.
		/// </summary>
		private sealed class GZipMessageEncoderFactory : MessageEncoderFactory
		{
			/// <summary>
			/// Kept so that CreateSessionEncoder can wrap the inner factory's session encoders as
			/// well, not just its default encoder.
			/// </summary>
			private readonly MessageEncoderFactory _innerFactory;

			/// <summary>
			///     Initializes a new instance of the <see cref="GZipMessageEncoderFactory" /> class.
			/// </summary>
			/// <param name="messageEncoderFactory">The message encoder factory.</param>
			public GZipMessageEncoderFactory(MessageEncoderFactory messageEncoderFactory)
			{
				// Checked before anything else because the next line reads
				// messageEncoderFactory.Encoder.
				if (messageEncoderFactory == null)
					throw new ArgumentNullException(nameof(messageEncoderFactory),
						"A valid message encoder factory must be passed to the GZipEncoder");

				// The default Encoder is wrapped once and shared; each session encoder gets its
				// own new wrapper in CreateSessionEncoder.
				Encoder = new GZipMessageEncoder(messageEncoderFactory.Encoder);

				_innerFactory = messageEncoderFactory;
			}

			/// <summary>
			///     Gets the encoder.
			/// </summary>
			/// <value>The encoder.</value>
			public override MessageEncoder Encoder { get; }

			/// <summary>
			///     Gets the version of SOAP that is used for messages produced by the message encoders that are produced by a
			///     factory.
			/// </summary>
			/// <value>The message version.</value>
			public override MessageVersion MessageVersion => Encoder.MessageVersion;

			/// <summary>
			///     When overridden in a derived class, gets an encoder object for writing streaming messages.
			/// </summary>
			/// <returns>A <see cref="MessageEncoder" /> object.</returns>
			public override MessageEncoder CreateSessionEncoder()
			{
				// Each session encoder from the inner factory is wrapped separately, so session
				// channels get the same compression behaviour as the shared encoder.
				return new GZipMessageEncoder(_innerFactory.CreateSessionEncoder());
			}

			/// <summary>
			///     Internally used class for easy GZip encoding of messages.
			/// </summary>
			private sealed class GZipMessageEncoder : MessageEncoder
			{
				/// <summary>
				/// Everything except the buffered ReadMessage and WriteMessage is delegated
				/// unchanged to this encoder.
				/// </summary>
				private readonly MessageEncoder _innerEncoder;

				internal GZipMessageEncoder(MessageEncoder messageEncoder)
				{
					_innerEncoder = messageEncoder ?? throw new ArgumentNullException(nameof(messageEncoder),
						"A valid message encoder must be passed to the GZipEncoder");
				}

				/// <summary>
				///     Gets the content type for the encoder.
				/// </summary>
				/// <value>The content type.</value>
				public override string ContentType => _innerEncoder.ContentType;

				/// <summary>
				///     Gets the media type for the encoder.
				/// </summary>
				/// <value>The media type.</value>
				public override string MediaType => _innerEncoder.MediaType;

				/// <summary>
				///     Gets the message version that is passed to the encoder.
				/// </summary>
				/// <value>The message version.</value>
				public override MessageVersion MessageVersion => _innerEncoder.MessageVersion;

				/// <summary>
				///     Returns a value that indicates whether a specified message content type is supported by this encoder.
				/// </summary>
				/// <param name="contentType">The content type.</param>
				/// <returns>True if the encoder supports the content type; otherwise, false.</returns>
				public override bool IsContentTypeSupported(string contentType)
				{
					// Content types are passed through unchanged, so a compressed payload is not
					// marked by its content type; the receiving side recognises it only by its
					// leading bytes.
					return _innerEncoder.IsContentTypeSupported(contentType);
				}

				/// <summary>
				///     Reads a message from a specified buffer.
				/// </summary>
				/// <param name="buffer">The <see cref="T:System.ArraySegment`1" /> containing the message.</param>
				/// <param name="bufferManager">The <see cref="T:System.ServiceModel.Channels.BufferManager" />.</param>
				/// <param name="contentType">The content type of the message.</param>
				/// <returns>The message that was read from the stream.</returns>
				public override Message ReadMessage(ArraySegment<byte> buffer, BufferManager bufferManager,
					string contentType)
				{
					// The header check below indexes buffer.Array directly, so a segment without
					// an array is rejected here first.
					if (buffer.Array == null) throw new ArgumentNullException(nameof(buffer), "Array of buffer is null");

					// buffer.Count > 2 guarantees that the three header bytes exist. Only a buffer
					// whose first three bytes match MAGIC_ZIP is decompressed; any other buffer
					// goes to the inner encoder as is, so compressed and plain messages can arrive
					// on the same channel.
					if (buffer.Count > 2 && buffer.Array[buffer.Offset] == MAGIC_ZIP[0] &&
					    buffer.Array[buffer.Offset + 1] == MAGIC_ZIP[1] && buffer.Array[buffer.Offset + 2] == MAGIC_ZIP[2])
					{
						// DecompressBuffer hands the compressed array back to bufferManager, so
						// the incoming buffer must not be used after this line.
						var segment = DecompressBuffer(buffer, bufferManager);
						var message = _innerEncoder.ReadMessage(segment, bufferManager, contentType);
						// Registers this wrapper, rather than the inner encoder, as the message's
						// encoder, so later code that asks the message for its encoder finds the
						// gzip one.
						message.Properties.Encoder = this;

						return message;
					}

					return _innerEncoder.ReadMessage(buffer, bufferManager, contentType);
				}

				/// <summary>
				///     Reads a message from the specified stream.
				/// </summary>
				/// <param name="stream">The stream.</param>
				/// <param name="maxSizeOfHeaders">The maximum size headers.</param>
				/// <param name="contentType">The content type.</param>
				/// <returns>A <see cref="Message" /> object.</returns>
				public override Message ReadMessage(Stream stream, int maxSizeOfHeaders, string contentType)
				{
					// Streamed reads bypass compression entirely; the constructor installs this
					// wrapper only in buffered mode anyway.
					return _innerEncoder.ReadMessage(stream, maxSizeOfHeaders, contentType);
				}

				/// <summary>
				///     Writes a message of less than a specified size to a byte array buffer at a particular offset, and returns the
				///     total size of the buffer used.
				/// </summary>
				/// <param name="message">The message to write.</param>
				/// <param name="maxMessageSize">The maximum message size.</param>
				/// <param name="bufferManager">The buffer manager.</param>
				/// <param name="messageOffset">The message offset.</param>
				/// <returns>A <see cref="T:System.ArraySegment`1" /> object.</returns>
				public override ArraySegment<byte> WriteMessage(Message message, int maxMessageSize,
					BufferManager bufferManager, int messageOffset)
				{
					// The inner encoder writes the plain message into a buffer taken from
					// bufferManager, beginning at messageOffset.
					var buffer = _innerEncoder.WriteMessage(message, maxMessageSize, bufferManager, messageOffset);

					// only start compressing if the content is quite large
					if (buffer.Count > 1000)
					{
						// Only messages over 1000 bytes reach this point. For example, a 3000-byte
						// message is wrapped with NoCompression because it is below 4096 bytes, so
						// gzip framing makes it larger and the size check below keeps the plain
						// buffer; a 10,000-byte message is compressed with Optimal.
						var gzipBuffer = CompressBuffer(buffer, bufferManager, messageOffset);

						// only use compressed stream if compression actually has reduced the packet size
						if (gzipBuffer.Count < buffer.Count)
						{
							// remove old buffer
							bufferManager.ReturnBuffer(buffer.Array ?? Array.Empty<byte>());
							// Whichever buffer is not used goes back to bufferManager, so exactly
							// one of the two stays taken, and the caller owns the one returned.
							return gzipBuffer;
						}

						// remove return value
						bufferManager.ReturnBuffer(gzipBuffer.Array ?? Array.Empty<byte>());
					}

					// Messages of 1000 bytes or less, and messages that gzip did not shrink, are
					// sent uncompressed.
					return buffer;
				}

				/// <summary>
				///     Writes a message to a stream.
				/// </summary>
				/// <param name="message">The message.</param>
				/// <param name="stream">The stream.</param>
				public override void WriteMessage(Message message, Stream stream)
				{
					// Streamed writes are never compressed, which matches the unwrapped streamed
					// read above.
					_innerEncoder.WriteMessage(message, stream);
				}

				/// <summary>
				/// Compresses the segment into a memory stream, then copies the result into a
				/// buffer from bufferManager at the same messageOffset; the first messageOffset
				/// bytes of that buffer are left unwritten for the caller.
				/// </summary>
				private static ArraySegment<byte> CompressBuffer(ArraySegment<byte> buffer, BufferManager bufferManager,
					int messageOffset)
				{
					byte[] msgContents;

					using (var memoryStream = new MemoryStream())
					{
						// leaveOpen is true so memoryStream is still usable after gzipStream is
						// disposed, and disposing gzipStream first writes the gzip trailer; this
						// is why ToArray is called only after the inner using ends.
						using (var gzipStream =
							new GZipStream(memoryStream,
								buffer.Count < 4096 ? CompressionLevel.NoCompression : CompressionLevel.Optimal, true))
							gzipStream.Write(buffer.Array ?? Array.Empty<byte>(), buffer.Offset, buffer.Count);

						msgContents = memoryStream.ToArray();
					}

					// For example, 800 compressed bytes with a messageOffset of 64 take a buffer
					// of at least 864 bytes, and the returned segment covers bytes 64 to 863.
					var totalLength = msgContents.Length + messageOffset;
					var gzipBuffer = bufferManager.TakeBuffer(totalLength);
					Array.Copy(msgContents, 0, gzipBuffer, messageOffset, msgContents.Length);

					return new ArraySegment<byte>(gzipBuffer, messageOffset, msgContents.Length);
				}

				/// <summary>
				/// Inflates the segment in chunks into a memory stream, then rebuilds a managed
				/// buffer whose leading bytes and offset match the incoming one.
				/// </summary>
				private static ArraySegment<byte> DecompressBuffer(ArraySegment<byte> buffer,
					BufferManager bufferManager)
				{
					byte[] msgContents;

					using (var memoryStream = new MemoryStream())
					{
						// Only the segment's own bytes, from Offset for Count bytes, are fed to
						// the gzip stream.
						var bufferStream = new MemoryStream(buffer.Array ?? Array.Empty<byte>(), buffer.Offset,
							buffer.Count);

						// The read loop uses tempBuffer.Length, so a buffer larger than the 1024
						// bytes requested is fully used.
						var tempBuffer = bufferManager.TakeBuffer(1024);

						using (var gzipStream =
							new GZipStream(bufferStream, CompressionMode.Decompress, false))
						{
							int read;
							while ((read = gzipStream.Read(tempBuffer, 0, tempBuffer.Length)) > 0)
							{
								// The running total is checked before each write, so decompression
								// stops with QuotaExceededException as soon as the output would
								// pass 1 GiB, the same cap as the buffered MaxReceivedMessageSize.
								if (memoryStream.Length + read > 1024 * 1024 * 1024)
									throw new QuotaExceededException("The decompressed message exceeds the maximum message size.");

								memoryStream.Write(tempBuffer, 0, read);
							}
						}

						// The chunk buffer is returned only after the loop completes normally.
						bufferManager.ReturnBuffer(tempBuffer);

						msgContents = memoryStream.ToArray();
					}

					// The output keeps the original Offset: the bytes before Offset in the
					// incoming array are copied over unchanged, and the message follows them. For
					// example, an Offset of 16 with 5000 decompressed bytes takes a buffer of at
					// least 5016 bytes, with the segment covering bytes 16 to 5015.
					var totalLength = msgContents.Length + buffer.Offset;
					var decompressedBuffer = bufferManager.TakeBuffer(totalLength);
					Array.Copy(buffer.Array ?? Array.Empty<byte>(), 0, decompressedBuffer, 0, buffer.Offset);
					Array.Copy(msgContents, 0, decompressedBuffer, buffer.Offset, msgContents.Length);

					// Built before the incoming array is returned, because after that call the
					// incoming array may be handed out again by bufferManager.
					var dec = new ArraySegment<byte>(decompressedBuffer, buffer.Offset, msgContents.Length);

					// remove compressed msg buffer
					bufferManager.ReturnBuffer(buffer.Array ?? Array.Empty<byte>());

					// The caller receives a buffer taken from bufferManager and is responsible for
					// returning it.
					return dec;
				}

				/// <summary>
				///     GZIP header: According to the Gzip specification: 31 = Magic number (short) 139 = Magic number (short) 8 =
				///     Compression Method (CM) - Deflate = 8 (byte)
				/// </summary>
				private static readonly byte[] MAGIC_ZIP = { 31, 139, 8 };
			}
		}

		/// <summary>
		///     Internally used class for easy GZip encoding of messages.
		/// </summary>
		private sealed class GZipMessageEncodingBindingElement : MessageEncodingBindingElement
		{
			/// <summary>
			///     Initializes a new instance of the <see cref="GZipMessageEncodingBindingElement" /> class.
			/// </summary>
			/// <param name="messageEncoderBindingElement">The message encoder binding element.</param>
			public GZipMessageEncodingBindingElement(MessageEncodingBindingElement messageEncoderBindingElement)
			{
				// Stores a reference to the inner element, not a copy; Clone passes along the same
				// reference, so a MessageVersion set through any clone changes the shared inner
				// element.
				InnerMessageEncodingBindingElement = messageEncoderBindingElement;
			}

			/// <summary>
			///     Gets the inner message encoding binding element.
			/// </summary>
			/// <value>The inner message encoding binding element.</value>
			private MessageEncodingBindingElement InnerMessageEncodingBindingElement { get; }

			/// <summary>
			///     Gets or sets the SOAP version that is supported by the message encoders that are produced by the message encoding
			///     binding element.
			/// </summary>
			/// <value>The message version.</value>
			public override MessageVersion MessageVersion
			{
				// The version is read from and written to the inner element, so the wrapper never
				// holds a separate value.
				get => InnerMessageEncodingBindingElement.MessageVersion;
				set => InnerMessageEncodingBindingElement.MessageVersion = value;
			}

			/// <summary>
			///     Initializes a channel factory for producing channels of a specified type from the binding context.
			/// </summary>
			/// <param name="context">The context of the binding.</param>
			/// <returns>The initialized channel factory.</returns>
			public override IChannelFactory<TChannel> BuildChannelFactory<TChannel>(BindingContext context)
			{
				if (context == null) throw new ArgumentNullException(nameof(context));

				// Adding itself to BindingParameters lets the transport below find a message
				// encoding element and build its encoder from this wrapper instead of the
				// original.
				context.BindingParameters.Add(this);

				// GetProperty forwards this request to the inner element, so these int.MaxValue
				// limits change the inner encoder's reader quotas before the factory is built; the
				// listener path below leaves the quotas as they are.
				var quotas = GetProperty<XmlDictionaryReaderQuotas>(context);
				quotas.MaxStringContentLength = int.MaxValue;
				quotas.MaxArrayLength = int.MaxValue;
				quotas.MaxBytesPerRead = int.MaxValue;

				return context.BuildInnerChannelFactory<TChannel>();
			}

			/// <summary>
			///     Initializes a channel listener for accepting channels of a specified type from the binding context.
			/// </summary>
			/// <param name="context">The context of the binding.</param>
			/// <returns>The channel listener.</returns>
			public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context)
			{
				if (context == null) throw new ArgumentNullException(nameof(context));

				// The same self-registration as on the client side, so listeners also use the gzip
				// encoder.
				context.BindingParameters.Add(this);

				return context.BuildInnerChannelListener<TChannel>();
			}

			/// <summary>
			///     Determines whether a <see cref="IChannelListener{TChannel}" /> object of the specified type can be built from the
			///     binding context.
			/// </summary>
			/// <param name="context">The context of the binding.</param>
			/// <returns>True if the channel listener can be built; otherwise, false.</returns>
			public override bool CanBuildChannelListener<TChannel>(BindingContext context)
			{
				if (context == null) throw new ArgumentNullException(nameof(context));

				// Also registers itself, so the check runs against the same stack that
				// BuildChannelListener would build.
				context.BindingParameters.Add(this);

				return context.CanBuildInnerChannelListener<TChannel>();
			}

			/// <summary>
			///     Creates a copy of the binding element object.
			/// </summary>
			/// <returns>The cloned binding element.</returns>
			public override BindingElement Clone()
			{
				// The clone shares the inner element rather than cloning it as well.
				return new GZipMessageEncodingBindingElement(InnerMessageEncodingBindingElement);
			}

			/// <summary>
			///     Creates a factory for producing message encoders.
			/// </summary>
			/// <returns>A message encoder factory.</returns>
			public override MessageEncoderFactory CreateMessageEncoderFactory()
			{
				// Each call wraps a new inner factory, so every factory gets its own gzip wrapper
				// around the binary encoder.
				return new GZipMessageEncoderFactory(InnerMessageEncodingBindingElement.CreateMessageEncoderFactory());
			}

			/// <summary>
			///     Returns a typed object requested, if present, from the appropriate layer in the binding stack.
			/// </summary>
			/// <typeparam name="T">The typed object requested to be returned.</typeparam>
			/// <param name="context">The context of the binding.</param>
			/// <returns>A typed object of the requested type.</returns>
			public override T GetProperty<T>(BindingContext context)
			{
				// Only reader-quota lookups are forwarded to the inner element; all other
				// properties are answered by the base class.
				if (typeof(T) == typeof(XmlDictionaryReaderQuotas)) return InnerMessageEncodingBindingElement.GetProperty<T>(context);

				return base.GetProperty<T>(context);
			}
		}
	}
}
