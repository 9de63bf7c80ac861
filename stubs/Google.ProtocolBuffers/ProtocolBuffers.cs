// Working replacement of the protobuf-lite runtime (Google.ProtocolBuffers) that
// UnityCommunicationProtos.cs is generated against; no registry serves it. It holds the members that
// the generated code calls, plus Build, ToByteArray and ToString, on the real protobuf wire format.
using System;
using System.Buffers.Binary;
using System.Globalization;
using System.IO;

namespace Google.ProtocolBuffers
{
    /// <summary>
    /// These interfaces are pared down in this stub. The library's IMessageLite and stream
    /// interfaces declare members for every field type and operation; these keep only tags, floats
    /// and skipping.
    /// </summary>
    public interface IMessageLite { }

    public interface ICodedInputStream
    {
        /// <summary>Reads the next field's tag; false at the end of the input. Binary input names no fields.</summary>
        bool ReadTag(out uint fieldTag, out string fieldName);
        bool ReadFloat(ref float value);
        /// <summary>Skips the field whose tag was just read; false for an end-group tag.</summary>
        bool SkipField();
    }

    public interface ICodedOutputStream
    {
        void WriteFloat(int fieldNumber, string fieldName, float value);
    }

    /// <summary>
    /// This stub's registry has only Empty and can hold no extensions. The library's registry can
    /// be created and have extensions added.
    /// </summary>
    public sealed class ExtensionRegistry
    {
        public static readonly ExtensionRegistry Empty = new ExtensionRegistry();
    }

    public sealed class InvalidProtocolBufferException : IOException
    {
        InvalidProtocolBufferException(string message) : base(message) { }
        public static InvalidProtocolBufferException InvalidTag() => new InvalidProtocolBufferException("Protocol message contained an invalid tag (zero).");
        internal static InvalidProtocolBufferException Truncated() => new InvalidProtocolBufferException("The input ended in the middle of a field.");
        internal static InvalidProtocolBufferException Malformed(string what) => new InvalidProtocolBufferException("Protocol message had " + what + ".");
    }

    public static class WireFormat
    {
        internal const int Varint = 0, Fixed64 = 1, LengthDelimited = 2, StartGroup = 3, EndGroup = 4, Fixed32 = 5;
        internal static uint MakeTag(int fieldNumber, int wireType) => (uint)(fieldNumber << 3 | wireType);
        public static bool IsEndGroupTag(uint tag) => (tag & 7) == EndGroup;
    }

    public sealed class ByteString
    {
        readonly byte[] bytes;
        ByteString(byte[] bytes) { this.bytes = bytes; }
        public static ByteString CopyFrom(byte[] bytes) => new ByteString((byte[])bytes.Clone());
        public byte[] ToByteArray() => (byte[])bytes.Clone();
    }

    public sealed class CodedInputStream : ICodedInputStream
    {
        readonly byte[] buffer;
        int pos;
        uint lastTag;
        CodedInputStream(byte[] buffer) { this.buffer = buffer; }
        public static CodedInputStream CreateInstance(byte[] buffer) => new CodedInputStream(buffer);

        public bool ReadTag(out uint fieldTag, out string fieldName)
        {
            fieldName = null;
            fieldTag = lastTag = 0;
            if (pos >= buffer.Length) return false;
            // A zero tag read from the input is returned, so that the message rejects it.
            fieldTag = lastTag = ReadRawVarint32();
            return true;
        }

        public bool ReadFloat(ref float value)
        {
            value = BinaryPrimitives.ReadSingleLittleEndian(ReadRaw(4));
            return true;
        }

        public bool SkipField()
        {
            switch ((int)(lastTag & 7))
            {
                case WireFormat.Varint: ReadRawVarint64(); return true;
                case WireFormat.Fixed64: ReadRaw(8); return true;
                case WireFormat.LengthDelimited: ReadRaw((int)ReadRawVarint32()); return true;
                case WireFormat.Fixed32: ReadRaw(4); return true;
                case WireFormat.EndGroup: return false;
                case WireFormat.StartGroup:
                    uint start = lastTag;
                    while (ReadTag(out uint tag, out string name) && SkipField()) { }
                    if (lastTag != WireFormat.MakeTag((int)(start >> 3), WireFormat.EndGroup)) throw InvalidProtocolBufferException.Malformed("an unmatched group");
                    return true;
                default: throw InvalidProtocolBufferException.InvalidTag();
            }
        }

        byte[] ReadRaw(int size)
        {
            if (size < 0 || buffer.Length - pos < size) throw InvalidProtocolBufferException.Truncated();
            byte[] raw = new byte[size];
            Array.Copy(buffer, pos, raw, 0, size);
            pos += size;
            return raw;
        }

        internal uint ReadRawVarint32() => (uint)ReadRawVarint64();

        ulong ReadRawVarint64()
        {
            ulong result = 0;
            for (int shift = 0; shift < 64; shift += 7)
            {
                byte b = ReadRaw(1)[0];
                result |= (ulong)(b & 0x7f) << shift;
                if (b < 0x80) return result;
            }
            throw InvalidProtocolBufferException.Malformed("a malformed varint");
        }
    }

    public sealed class CodedOutputStream : ICodedOutputStream
    {
        readonly Stream output;
        CodedOutputStream(Stream output) { this.output = output; }
        public static CodedOutputStream CreateInstance(Stream output) => new CodedOutputStream(output);

        /// <summary>The tag's varint and 4 little-endian bytes.</summary>
        public static int ComputeFloatSize(int fieldNumber, float value) => VarintSize(WireFormat.MakeTag(fieldNumber, WireFormat.Fixed32)) + 4;

        public void WriteFloat(int fieldNumber, string fieldName, float value)
        {
            WriteRawVarint32(WireFormat.MakeTag(fieldNumber, WireFormat.Fixed32));
            byte[] raw = new byte[4];
            BinaryPrimitives.WriteSingleLittleEndian(raw, value);
            output.Write(raw, 0, 4);
        }

        internal void WriteRawVarint32(uint value)
        {
            for (; value >= 0x80; value >>= 7) output.WriteByte((byte)(value | 0x80));
            output.WriteByte((byte)value);
        }

        static int VarintSize(uint value)
        {
            int size = 1;
            for (; value >= 0x80; value >>= 7) size++;
            return size;
        }
    }

    public abstract class GeneratedMessageLite<TMessage, TBuilder> : IMessageLite
        where TMessage : GeneratedMessageLite<TMessage, TBuilder>
        where TBuilder : GeneratedBuilderLite<TMessage, TBuilder>
    {
        public abstract TMessage DefaultInstanceForType { get; }
        protected abstract TMessage ThisMessage { get; }
        public abstract bool IsInitialized { get; }
        public abstract int SerializedSize { get; }
        public abstract void WriteTo(ICodedOutputStream output);
        public abstract void PrintTo(TextWriter writer);
        public abstract TBuilder ToBuilder();
        public abstract TBuilder CreateBuilderForType();

        public byte[] ToByteArray()
        {
            var stream = new MemoryStream(SerializedSize);
            WriteTo(CodedOutputStream.CreateInstance(stream));
            return stream.ToArray();
        }

        /// <summary>The text format: a "name: value" line for each present field.</summary>
        public override string ToString()
        {
            var writer = new StringWriter(CultureInfo.InvariantCulture);
            PrintTo(writer);
            return writer.ToString();
        }

        protected static void PrintField(string name, bool hasValue, object value, TextWriter writer)
        {
            if (hasValue) writer.WriteLine("{0}: {1}", name, Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }

    public abstract class GeneratedBuilderLite<TMessage, TBuilder>
        where TMessage : GeneratedMessageLite<TMessage, TBuilder>
        where TBuilder : GeneratedBuilderLite<TMessage, TBuilder>
    {
        protected abstract TBuilder ThisBuilder { get; }
        public abstract bool IsInitialized { get; }
        protected abstract TMessage MessageBeingBuilt { get; }
        public abstract TBuilder Clear();
        public abstract TBuilder Clone();
        public abstract TMessage DefaultInstanceForType { get; }
        public abstract TMessage BuildPartial();
        public abstract TBuilder MergeFrom(TMessage other);
        public abstract TBuilder MergeFrom(ICodedInputStream input);
        public abstract TBuilder MergeFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry);

        /// <summary>A lite builder merges only its own message type.</summary>
        public virtual TBuilder MergeFrom(IMessageLite other) =>
            throw new ArgumentException("Cannot merge a " + other.GetType().Name + " into a " + typeof(TMessage).Name + ".");

        public TBuilder MergeFrom(byte[] data) => MergeFrom(CodedInputStream.CreateInstance(data));
        public TBuilder MergeFrom(byte[] data, ExtensionRegistry extensionRegistry) => MergeFrom(CodedInputStream.CreateInstance(data), extensionRegistry);
        public TBuilder MergeFrom(ByteString data) => MergeFrom(data.ToByteArray());
        public TBuilder MergeFrom(ByteString data, ExtensionRegistry extensionRegistry) => MergeFrom(data.ToByteArray(), extensionRegistry);
        public TBuilder MergeFrom(Stream input) => MergeFrom(ReadAll(input));
        public TBuilder MergeFrom(Stream input, ExtensionRegistry extensionRegistry) => MergeFrom(ReadAll(input), extensionRegistry);
        public TBuilder MergeDelimitedFrom(Stream input) => MergeDelimitedFrom(input, ExtensionRegistry.Empty);

        /// <summary>A varint length, then that many bytes of message.</summary>
        public TBuilder MergeDelimitedFrom(Stream input, ExtensionRegistry extensionRegistry)
        {
            int size = 0;
            for (int shift = 0, b = 0x80; b >= 0x80; shift += 7)
            {
                if ((b = input.ReadByte()) < 0 || shift > 28) throw InvalidProtocolBufferException.Truncated();
                size |= (b & 0x7f) << shift;
            }
            byte[] data = new byte[size];
            if (input.ReadAtLeast(data, size, false) < size) throw InvalidProtocolBufferException.Truncated();
            return MergeFrom(data, extensionRegistry);
        }

        static byte[] ReadAll(Stream input)
        {
            var copy = new MemoryStream();
            input.CopyTo(copy);
            return copy.ToArray();
        }

        protected virtual bool ParseUnknownField(ICodedInputStream input, ExtensionRegistry extensionRegistry, uint tag, string fieldName) => input.SkipField();

        public TMessage Build()
        {
            if (!IsInitialized) throw new InvalidOperationException("Message " + typeof(TMessage).Name + " is missing required fields.");
            return BuildPartial();
        }

        /// <summary>Like Build, for parsed input: a missing required field is a protocol error.</summary>
        public TMessage BuildParsed()
        {
            if (!IsInitialized) throw InvalidProtocolBufferException.Malformed("missing required fields");
            return BuildPartial();
        }
    }
}
