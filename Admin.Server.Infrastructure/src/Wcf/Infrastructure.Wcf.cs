/*
 * Builds the WCF bindings that the gateway's internal components use to talk over Windows named
 * pipes or TCP, in either streamed or fully buffered transfer mode. WcfPipeBinding only sets
 * limits and timeouts on the stock named-pipe binding. WcfTcpBinding configures a NetTcpBinding,
 * takes its binding elements and, in buffered mode, swaps the binary encoder for a GZip wrapper
 * and extends the security timing settings. The wrapper chain runs from
 * GZipMessageEncodingBindingElement through GZipMessageEncoderFactory to GZipMessageEncoder, which
 * compresses large buffered messages on write and inflates frames that start with the GZip mask on
 * read. Streamed messages pass through the wrapper unchanged.
 */
using System;

using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.ServiceModel.Configuration;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.IO.Pipes;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Security;
using System.ServiceModel.Security.Tokens;
using System.Xml;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Wcf
{
    /// <summary>
    /// Класс привязки WCF-протокола поверх именованных каналов Windows для связи между внутренними компонентами Антивирусного Гейта
    /// </summary>
    public sealed class WcfPipeBinding : NetNamedPipeBinding
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="streamed">Признак потоковотой (true) или полной буферизированной (false) передачи данных по каналу</param>
        /// <param name="sendReceiveTimeout">Таймаут для открытия канала, отправки и приема сообщений по нему. Необходимо учитывать размер передаваемых сообщений и производительность компьютера (для запуска коммуникационных функций операционной системы)</param>
        public WcfPipeBinding(bool streamed, TimeSpan sendReceiveTimeout)
        {
            // In streamed mode the body is not held in memory, so the received-message size is
            // unbounded and MaxBufferSize caps only what the transport buffers, such as headers.
            if (streamed)
            {
                TransferMode = System.ServiceModel.TransferMode.Streamed;
                MaxBufferSize = 104857600; //100 Мб
                MaxReceivedMessageSize = long.MaxValue;
                ReaderQuotas.MaxArrayLength = int.MaxValue;
                ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                ReaderQuotas.MaxStringContentLength = int.MaxValue;
            }
            else
            {
                // In buffered mode the whole message sits in one buffer, so MaxBufferSize and
                // MaxReceivedMessageSize are kept equal at 1 GB.
                TransferMode = System.ServiceModel.TransferMode.Buffered;
                MaxBufferSize = 1073741824; //1 Гб
                MaxReceivedMessageSize = 1073741824; //1 Гб
                ReaderQuotas.MaxArrayLength = 1073741824; //1 Гб
                ReaderQuotas.MaxBytesPerRead = 1073741824; //1 Гб
                ReaderQuotas.MaxStringContentLength = 1073741824; //1 Гб
            }

            // The caller's timeout applies to each send and receive, so it must allow for the
            // largest expected message; open and close use a fixed 30 seconds.
            SendTimeout = sendReceiveTimeout;
            ReceiveTimeout = sendReceiveTimeout;

            CloseTimeout = TimeSpan.FromSeconds(30);
            OpenTimeout = TimeSpan.FromSeconds(30);
        }
    }

    /// <summary>
    /// Класс привязки WCF-протокола поверх TCP/IP для связи между внутренними компонентами Антивирусного Гейта
    /// </summary>
    public sealed class WcfTcpBinding : CustomBinding
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="streamed">Признак потоковотой (true) или полной буферизированной (false) передачи данных по каналу</param>
        /// <param name="sendReceiveTimeout">Таймаут для открытия канала, отправки и приема сообщений по нему. Необходимо учитывать размер передаваемых сообщений и производительность компьютера (для запуска коммуникационных функций операционной системы)</param>
        public WcfTcpBinding(bool streamed, TimeSpan sendReceiveTimeout)
        {
            // The stock NetTcpBinding is set up first and then broken into binding elements, so
            // the message encoder and security element it generates can be changed before they are
            // copied into this CustomBinding.
            NetTcpBinding nativeBinding = new NetTcpBinding();
            // No client credentials are used at either level, but traffic is still signed and
            // encrypted.
            nativeBinding.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;
            nativeBinding.Security.Transport.ProtectionLevel = System.Net.Security.ProtectionLevel.EncryptAndSign;
            nativeBinding.Security.Message.ClientCredentialType = MessageCredentialType.None;

            // Streamed transfer uses transport security, because message-level security must
            // buffer the whole message to sign it.
            if (streamed)
            {
                nativeBinding.Security.Mode = SecurityMode.Transport;
                nativeBinding.TransferMode = System.ServiceModel.TransferMode.Streamed;
                nativeBinding.MaxBufferSize = 104857600; //100 Мб
                nativeBinding.MaxReceivedMessageSize = long.MaxValue;
                nativeBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                nativeBinding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                nativeBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            }
            else
            {
                // Buffered transfer uses message security, which is the only branch that can
                // produce the SymmetricSecurityBindingElement adjusted further down.
                nativeBinding.Security.Mode = SecurityMode.Message;
                nativeBinding.TransferMode = System.ServiceModel.TransferMode.Buffered;
                nativeBinding.MaxBufferSize = 1073741824; //1 Гб
                nativeBinding.MaxReceivedMessageSize = 1073741824; //1 Гб
                nativeBinding.ReaderQuotas.MaxArrayLength = 1073741824; //1 Гб
                nativeBinding.ReaderQuotas.MaxBytesPerRead = 1073741824; //1 Гб
                nativeBinding.ReaderQuotas.MaxStringContentLength = 1073741824; //1 Гб
            }

            nativeBinding.SendTimeout = sendReceiveTimeout;
            nativeBinding.ReceiveTimeout = sendReceiveTimeout;

            nativeBinding.CloseTimeout = TimeSpan.FromSeconds(30);
            nativeBinding.OpenTimeout = TimeSpan.FromSeconds(30);

            // CreateBindingElements returns a snapshot of the configured binding, so later changes
            // to nativeBinding would have no effect on this binding.
            BindingElementCollection elements = nativeBinding.CreateBindingElements();

            // GZip compression
            if (!streamed)
            {
                // Compression is added only for buffered transfer, because the GZip encoder passes
                // the stream overloads straight through.
                var binaryElement = elements.Find<BinaryMessageEncodingBindingElement>();
                if (binaryElement != null)
                {
                    // The wrapper goes into the same slot the binary encoder left, which keeps the
                    // encoder above the transport element in the stack.
                    int index = elements.IndexOf(binaryElement);
                    elements.Remove(binaryElement);
                    elements.Insert(index, new GZipMessageEncodingBindingElement(binaryElement));
                }

                // Find returns null when the security mode did not produce a symmetric element,
                // and the timing changes are then skipped.
                SymmetricSecurityBindingElement securityBindingElement = elements.Find<SymmetricSecurityBindingElement>();
                if (securityBindingElement != null)
                {
                    // One day is used both as the tolerated clock difference between the two ends
                    // and as the interval before session keys are renewed.
                    TimeSpan longTime = TimeSpan.FromDays(1);

                    securityBindingElement.LocalClientSettings.MaxClockSkew = longTime;
                    securityBindingElement.LocalServiceSettings.MaxClockSkew = longTime;

                    securityBindingElement.LocalClientSettings.SessionKeyRenewalInterval = longTime;
                    securityBindingElement.LocalServiceSettings.SessionKeyRenewalInterval = longTime;

                    // A threshold of 100 percent means the client renews its security cookie only
                    // when the whole cookie lifetime has run out.
                    securityBindingElement.LocalClientSettings.CookieRenewalThresholdPercentage = 100;

                    // With secure conversation, a separate bootstrap element negotiates the
                    // session, so it gets the same clock skew and renewal settings.
                    var scst = securityBindingElement.ProtectionTokenParameters as SecureConversationSecurityTokenParameters;
                    if (scst != null)
                    {
                        var binding = scst.BootstrapSecurityBindingElement;
                        binding.LocalClientSettings.MaxClockSkew = longTime;
                        binding.LocalServiceSettings.MaxClockSkew = longTime;

                        binding.LocalClientSettings.SessionKeyRenewalInterval = longTime;
                        binding.LocalServiceSettings.SessionKeyRenewalInterval = longTime;

                        binding.LocalClientSettings.CookieRenewalThresholdPercentage = 100;
                    }
                }
            }

            // This binding's Elements collection starts empty, so the elements are copied over in
            // their original order.
            foreach (BindingElement element in elements)
            {
                Elements.Add(element);
            }
        }

        #region Nested types

        /// <summary>
        /// Класс фабрики GZIP-кодировщика сообщений
        /// </summary>
        private sealed class GZipMessageEncoderFactory : MessageEncoderFactory
        {
            /// <summary>
            /// One shared non-session encoder, built once from the inner factory's Encoder and
            /// returned by the Encoder property.
            /// </summary>
            private readonly MessageEncoder _encoder;
            private readonly MessageEncoderFactory _innerFactory;

            /// <summary>
            /// Wraps an existing factory, which is always the one created by the inner binding
            /// element.
            /// </summary>
            public GZipMessageEncoderFactory(MessageEncoderFactory messageEncoderFactory)
            {
                if (messageEncoderFactory == null)
                {
                    throw new ArgumentNullException("messageEncoderFactory", "A valid message encoder factory must be passed to the GZipEncoder");
                }

                // The inner encoder is taken now, so a null inner encoder fails at construction
                // and not on the first message.
                this._encoder = new GZipMessageEncoder(messageEncoderFactory.Encoder);
                this._innerFactory = messageEncoderFactory;
            }

            /// <summary>
            /// Создание сессионного кодировщика
            /// </summary>
            /// <returns>Объект кодировщика</returns>
            public override MessageEncoder CreateSessionEncoder()
            {
                // Each call makes a fresh inner session encoder and a new wrapper, so no session
                // state is shared with the Encoder instance.
                return new GZipMessageEncoder(_innerFactory.CreateSessionEncoder());
            }

            /// <summary>
            /// The same non-session encoder is returned on every call.
            /// </summary>
            public override MessageEncoder Encoder
            {
                get { return this._encoder; }
            }

            public override MessageVersion MessageVersion
            {
                get { return this._encoder.MessageVersion; }
            }

            /// <summary>
            /// Класс GZIP-кодировщика и декодировщика сообщений 
            /// </summary>
            private sealed class GZipMessageEncoder : MessageEncoder
            {
                /// <summary>
                /// Маска базового потока выходного сообщения GZIP
                /// </summary>                
                private static readonly byte[] MAGIC_ZIP = { 31, 139, 8 };

                /// <summary>
                /// Максимальный размер распакованного сообщения (соответствует максимальному размеру буферизированного сообщения)
                /// </summary>
                private const long MaxDecompressedSize = 1073741824; //1 Гб

                /// <summary>
                /// Handles the actual message format; this class only adds compression around its
                /// buffered output.
                /// </summary>
                private readonly MessageEncoder _innerEncoder;

                /// <summary>
                /// Конструктор
                /// </summary>
                /// <param name="messageEncoder">Базовый кодировщик</param>
                internal GZipMessageEncoder(MessageEncoder messageEncoder)
                {
                    // A null encoder is rejected here, so _innerEncoder is never null in the other
                    // members.
                    this._innerEncoder = messageEncoder ?? throw new ArgumentNullException("messageEncoder", "A valid message encoder must be passed to the GZipEncoder");
                }

                /// <summary>
                /// Получение признака поддержки типа контента
                /// </summary>
                /// <param name="contentType">Тип контента</param>
                /// <returns>Признак поддержки</returns>
                public override bool IsContentTypeSupported(string contentType)
                {
                    return _innerEncoder.IsContentTypeSupported(contentType);
                }

                /// <summary>
                /// Получение типа контента
                /// </summary>
                public override string ContentType => _innerEncoder.ContentType;

                /// <summary>
                /// Получение медиа-тип(а)
                /// </summary>
                public override string MediaType => _innerEncoder.MediaType;

                /// <summary>
                /// Получение версии сообщений
                /// </summary>
                public override MessageVersion MessageVersion => _innerEncoder.MessageVersion;

                /// <summary>
                /// Компрессия данных
                /// </summary>
                /// <param name="buffer">Буфер данных</param>
                /// <param name="bufferManager">Менеджер буфера</param>
                /// <param name="messageOffset">Итоговое смещение в буфере</param>
                /// <returns>Массив относительных координат данных в буфере</returns>
                private static ArraySegment<byte> CompressBuffer(ArraySegment<byte> buffer, BufferManager bufferManager, int messageOffset)
                {
                    // The buffer is compressed into a separate array first, because the compressed
                    // length is only known when the GZipStream has been closed.
                    byte[] compressedBytes;
                    using (var stream = new MemoryStream())
                    {
                        // Data under 4096 bytes is stored without deflating; together with the
                        // 1000-byte threshold in WriteMessage, a 2000-byte message is only wrapped
                        // in GZip framing, comes out longer than the input, and is sent
                        // uncompressed.
                        using (var gzStream = new GZipStream(stream, (buffer.Count < 4096) ? CompressionLevel.NoCompression : CompressionLevel.Optimal, true))
                            gzStream.Write(buffer.Array, buffer.Offset, buffer.Count);

                        // The stream is read only after the inner using block has disposed the
                        // GZipStream, which flushes the last block and the trailer; the leaveOpen
                        // flag keeps the MemoryStream usable here.
                        compressedBytes = stream.ToArray();
                    }

                    // The managed buffer is enlarged by messageOffset, leaving the space in front
                    // that the caller asked for; that prefix is not filled in.
                    var bufferedBytes = bufferManager.TakeBuffer(compressedBytes.Length + messageOffset);
                    Array.Copy(compressedBytes, 0, bufferedBytes, messageOffset, compressedBytes.Length);

                    // The segment covers only the compressed bytes, starting at messageOffset.
                    var byteArray = new ArraySegment<byte>(bufferedBytes, messageOffset, compressedBytes.Length);

                    return byteArray;
                }

                /// <summary>
                /// Декомпрессия данных
                /// </summary>
                /// <param name="buffer">Буфер данных</param>
                /// <param name="bufferManager">Менеджер буфера</param>
                /// <returns>Массив относительных координат данных в буфере</returns>
                private static ArraySegment<byte> DecompressBuffer(ArraySegment<byte> buffer, BufferManager bufferManager)
                {
                    // The input is inflated into a growing MemoryStream in 1024-byte steps,
                    // because the unpacked size is not known in advance.
                    byte[] decompressedBytes;
                    using (var stream = new MemoryStream())
                    {
                        // The input stream covers only the segment's payload, not the bytes in
                        // front of buffer.Offset.
                        var tempInStream = new MemoryStream(buffer.Array, buffer.Offset, buffer.Count);
                        const int size = 1024;
                        // The scratch array from the manager may be longer than 1024, and the read
                        // loop uses its full length.
                        var buf = bufferManager.TakeBuffer(size);
                        using (var gzStream = new GZipStream(tempInStream, CompressionMode.Decompress, false))
                        {
                            int count;
                            long total = 0;
                            // Read returns 0 at the end of the compressed data, which ends the
                            // loop.
                            while ((count = gzStream.Read(buf, 0, buf.Length)) > 0)
                            {
                                total += count;
                                // The bytes in front of the payload count toward the limit because
                                // they are copied into the result too: with an offset of 8, at
                                // most MaxDecompressedSize minus 8 bytes may be unpacked.
                                if (total + buffer.Offset > MaxDecompressedSize)
                                {
                                    bufferManager.ReturnBuffer(buf);
                                    throw new QuotaExceededException("The decompressed message size exceeds the maximum allowed message size.");
                                }

                                stream.Write(buf, 0, count);
                            }
                        }

                        // The scratch buffer is returned on the normal path; the quota branch
                        // above returns it before it throws.
                        bufferManager.ReturnBuffer(buf);

                        decompressedBytes = stream.ToArray();
                    }

                    // The new buffer holds the original prefix plus the unpacked payload, so the
                    // payload starts at the same offset as in the input.
                    var bufferedBytes = bufferManager.TakeBuffer(decompressedBytes.Length + buffer.Offset);
                    // The bytes in front of the offset are copied unchanged, so anything the
                    // caller placed there is kept.
                    Array.Copy(buffer.Array, 0, bufferedBytes, 0, buffer.Offset);

                    Array.Copy(decompressedBytes, 0, bufferedBytes, buffer.Offset, decompressedBytes.Length);

                    var result = new ArraySegment<byte>(bufferedBytes, buffer.Offset, decompressedBytes.Length);

                    // The incoming array is handed back to the manager, so after this call the
                    // caller must use only the returned segment.
                    bufferManager.ReturnBuffer(buffer.Array);
                    return result;
                }

                /// <summary>
                /// Чтение сообщения
                /// </summary>
                /// <param name="buffer">Буфер данных</param>
                /// <param name="bufferManager">Менеджер буфера</param>
                /// <param name="contentType">Тип контента</param>
                /// <returns>Сообщение</returns>
                public override Message ReadMessage(ArraySegment<byte> buffer, BufferManager bufferManager, string contentType)
                {
                    // Frames whose first three bytes match MAGIC_ZIP are treated as compressed,
                    // and all others go to the inner encoder as they are; this lets uncompressed
                    // frames from WriteMessage be read as well.
                    if (buffer.Count > 2 && buffer.Array[buffer.Offset] == MAGIC_ZIP[0] && buffer.Array[buffer.Offset + 1] == MAGIC_ZIP[1] && buffer.Array[buffer.Offset + 2] == MAGIC_ZIP[2])
                    {
                        ArraySegment<byte> decompressed = DecompressBuffer(buffer, bufferManager);
                        // The inner encoder reads the unpacked segment with the same buffer
                        // manager, and from here on that segment's buffer is its concern.
                        Message returnMessage = _innerEncoder.ReadMessage(decompressed, bufferManager, contentType);
                        // The message records this wrapper, not the inner encoder, as the encoder
                        // that read it.
                        returnMessage.Properties.Encoder = this;
                        return returnMessage;
                    }

                    // Uncompressed frames are passed on without copying, and the message keeps
                    // whatever encoder the inner encoder recorded.
                    return _innerEncoder.ReadMessage(buffer, bufferManager, contentType);
                }

                /// <summary>
                /// Запись сообщения
                /// </summary>
                /// <param name="message">Сообщение</param>
                /// <param name="maxMessageSize">Максимальный размер сообщения</param>
                /// <param name="bufferManager">Менеджер буфера</param>
                /// <param name="messageOffset">Итоговое смещение в буфере</param>
                /// <returns>Массив относительных координат данных в буфере</returns>
                public override ArraySegment<byte> WriteMessage(Message message, int maxMessageSize, BufferManager bufferManager, int messageOffset)
                {
                    // The inner encoder writes first, leaving messageOffset free in front, and
                    // compression is then applied to its output.
                    ArraySegment<byte> buffer = _innerEncoder.WriteMessage(message, maxMessageSize, bufferManager, messageOffset);
                    // Messages of 1000 bytes or less are sent as the inner encoder wrote them.
                    if (buffer.Count > 1000)
                    {
                        var result = CompressBuffer(buffer, bufferManager, messageOffset);
                        // The compressed form is used only if it is strictly shorter, so each
                        // message is sent in the smaller of its two forms.
                        if (result.Count < buffer.Count)
                        {
                            // When compression wins, the inner encoder's buffer goes back to the
                            // manager and only the compressed buffer stays in use.
                            bufferManager.ReturnBuffer(buffer.Array);
                            return result;
                        }

                        // When compression does not help, the compressed buffer is returned and
                        // the original segment is sent.
                        bufferManager.ReturnBuffer(result.Array);
                    }

                    return buffer;
                }

                /// <summary>
                /// Чтение сообщения из потока, без буферизации
                /// </summary>
                /// <param name="stream">Поток данных</param>
                /// <param name="maxSizeOfHeaders">Максимальный размер заголовка</param>
                /// <param name="contentType">Тип контента</param>
                /// <returns>Сообщение</returns>
                public override Message ReadMessage(Stream stream, int maxSizeOfHeaders, string contentType)
                {
                    // Streamed reads are not compressed, matching the streamed write below.
                    return _innerEncoder.ReadMessage(stream, maxSizeOfHeaders, contentType); 
                }

                /// <summary>
                /// Запись сообщения в потока, без буферизации
                /// </summary>
                /// <param name="message">Сообщение</param>
                /// <param name="stream">Поток данных</param>
                public override void WriteMessage(Message message, Stream stream)
                {
                    _innerEncoder.WriteMessage(message, stream);
                }
            }
        }

        /// <summary>
        /// Класс элемента привязки GZIP-кодировщика сообщений
        /// </summary>
        private sealed class GZipMessageEncodingBindingElement : MessageEncodingBindingElement
        {
            /// <summary>
            /// The wrapped encoding element; its quotas, message version and encoder factory are
            /// used by this element.
            /// </summary>
            private MessageEncodingBindingElement _innerBindingElement;

            /// <summary>
            /// Конструктор по умолчанию
            /// </summary>
            public GZipMessageEncodingBindingElement()
                : this(new BinaryMessageEncodingBindingElement())
            {
            }

            /// <summary>
            /// Конструктор с элементом привязки внутреннего кодировщика сообщений
            /// </summary>
            /// <param name="messageEncoderBindingElement">Элемент привязки внутреннего кодировщика сообщений</param>
            public GZipMessageEncodingBindingElement(MessageEncodingBindingElement messageEncoderBindingElement)
            {
                this._innerBindingElement = messageEncoderBindingElement;
            }

            /// <summary>
            /// Элементы привязки внутреннего кодировщика сообщений
            /// </summary>
            public MessageEncodingBindingElement InnerMessageEncodingBindingElement
            {
                get { return this._innerBindingElement; }
                set { this._innerBindingElement = value; }
            }

            /// <summary>
            /// Создание фабрики
            /// </summary>
            /// <returns>Объект фабрики</returns>
            public override MessageEncoderFactory CreateMessageEncoderFactory()
            {
                // Each call creates a new inner factory and wraps it, so the GZip encoder always
                // works on the inner element's format.
                return new GZipMessageEncoderFactory(this._innerBindingElement.CreateMessageEncoderFactory());
            }

            /// <summary>
            /// Версия сообщения
            /// </summary>
            public override MessageVersion MessageVersion
            {
                get
                {
                    // The message version lives only on the inner element, and setting it here
                    // changes the inner element.
                    return this._innerBindingElement.MessageVersion;
                }
                set
                {
                    this._innerBindingElement.MessageVersion = value;
                }
            }

            /// <summary>
            /// Клонирование
            /// </summary>
            /// <returns>Объект</returns>
            public override BindingElement Clone()
            {
                // The clone refers to the same inner element instance, so changes through the
                // clone's MessageVersion or quotas reach the original too.
                return new GZipMessageEncodingBindingElement(this._innerBindingElement);
            }

            /// <summary>
            /// Получения свойства
            /// </summary>
            /// <typeparam name="T">Тип свойства</typeparam>
            /// <param name="context">Контекст привязки</param>
            /// <returns>Значение свойства</returns>
            public override T GetProperty<T>(BindingContext context)
            {
                // Reader quotas come from the inner element, so the quotas object returned is the
                // inner element's own.
                if (typeof(T) == typeof(XmlDictionaryReaderQuotas))
                {
                    return this._innerBindingElement.GetProperty<T>(context);
                }

                return base.GetProperty<T>(context);
            }

            /// <summary>
            /// Создание фабрики каналов
            /// </summary>
            /// <typeparam name="TChannel">Тип канала</typeparam>
            /// <param name="context">Контекст привязки</param>
            /// <returns>Фабрика каналов</returns>
            public override IChannelFactory<TChannel> BuildChannelFactory<TChannel>(BindingContext context)
            {
                if (context == null) throw new ArgumentNullException("context");

                // Registering this element in the binding parameters lets the transport below find
                // the message encoding element when it builds its channels.
                context.BindingParameters.Add(this);
                var quotas = GetProperty<XmlDictionaryReaderQuotas>(context);

                // These limits are set on the inner element's quotas object obtained above, so
                // they also apply to the encoders it creates later.
                quotas.MaxStringContentLength = Int32.MaxValue;
                quotas.MaxArrayLength = Int32.MaxValue;
                quotas.MaxBytesPerRead = Int32.MaxValue;

                return context.BuildInnerChannelFactory<TChannel>();
            }

            /// <summary>
            /// Создание прослушивателя каналов
            /// </summary>
            /// <typeparam name="TChannel">Тип канала</typeparam>
            /// <param name="context">Контекст привязки</param>
            /// <returns>Прослушиватель каналов</returns>
            public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context)
            {
                if (context == null) throw new ArgumentNullException("context");
                // The listener side registers the encoder the same way, but leaves the reader
                // quotas as they are.
                context.BindingParameters.Add(this);
                return context.BuildInnerChannelListener<TChannel>();
            }

            /// <summary>
            /// Проверка возможности создания прослушивателя каналов
            /// </summary>
            /// <typeparam name="TChannel">Тип канала</typeparam>
            /// <param name="context">Контекст привязки</param>
            /// <returns>Признак возможности создания</returns>
            public override bool CanBuildChannelListener<TChannel>(BindingContext context)
            {
                if (context == null) throw new ArgumentNullException("context");
                // The check registers this element too, so a check followed by a build adds it to
                // the same parameters twice.
                context.BindingParameters.Add(this);
                return context.CanBuildInnerChannelListener<TChannel>();
            }
        }
        #endregion
    }
}
